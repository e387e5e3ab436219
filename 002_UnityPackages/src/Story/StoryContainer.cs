/*
 * Loads an asset bundle from a file path, reads "story.json" from it, and builds two lookups:
 * story sections and plot nodes. The JSON's top-level array holds section records in its first
 * element and node records in its last. Sections are parsed first so each node can be bound to its
 * section through its sectionId. Sections are kept both by id and in load order; the ordered list
 * serves index lookups and random picks. Static helpers choose one main section by a category from
 * StoryConfig, or a short list of trigger sections, and the bundle stays open so audio clips can
 * be loaded by name later.
 */
using System.Collections.Generic;
using Common.System.Utils;
using Newtonsoft.Json.Linq;
using Story.Nodes;
using UnityEngine;

namespace Story
{
    public class StoryContainer
    {
        /// <summary>
        /// Splits the comma-separated id lists in the JSON ("rootNodes" and "children"), e.g.
        /// "n1,n2" becomes ["n1", "n2"].
        /// </summary>
        private const char SEPARATOR = ',';
        /// <summary>
        /// Nodes keyed by id; a later record with the same id replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, PlotNode> _plotNodes;
        /// <summary> 故事片段 </summary>
        private readonly Dictionary<string, StorySection> _sections;
        /// <summary> 故事片段集合 </summary>
        private readonly List<StorySection> _sectionList;

        /// <summary>
        /// Kept for the container's lifetime so GetAudio can load clips on demand; when it is null,
        /// parsing is skipped and the container stays empty.
        /// </summary>
        private readonly AssetBundle _assetBundle;

        /// <summary>
        /// story is the file path of the asset bundle. The collections are created before parsing
        /// so that queries on a container whose bundle failed to load return empty results or null
        /// instead of throwing.
        /// </summary>
        public StoryContainer(string story)
        {
            _plotNodes = new Dictionary<string, PlotNode>();
            _sections = new Dictionary<string, StorySection>();
            _sectionList = new List<StorySection>();
            
            _assetBundle = AssetBundle.LoadFromFile(story);
            KLog.Debug($"--- story --- load story assetes = {_assetBundle}-- 1 ---");
            
            ParseJson();
        }

        private void ParseJson()
        {
            if (_assetBundle == null)
            {
                return;
            }

            TextAsset textAsset = _assetBundle.LoadAsset<TextAsset>("story.json");
            JArray array = JArray.Parse(textAsset.text);
            if (array == null)
            {
                return;
            }
            
            // Order matters: ParsePlotNode resolves each node's sectionId through _sections, so if
            // nodes were parsed first every node would be given a null section.
            ParseSections(array.First.Value<JArray>());
            ParsePlotNodes(array.Last.Value<JArray>());
        }

        /// <summary>
        /// 解析场景
        /// </summary>
        /// <param name="array"></param>
        private void ParseSections(JArray array)
        {
            // Each record becomes an Info; "rootNodes" is split on the separator so a section may
            // list several root nodes, and GetRootNode chooses among them.
            foreach (JToken token in array)
            {
                StorySection.Info storySectionInfo = new StorySection.Info()
                {
                    Id = token.Value<string>("id"),
                    SceneType = token.Value<int>("sceneType"),
                    Category = token.Value<int>("category"),
                    RootNodeIds = token.Value<string>("rootNodes").Split(SEPARATOR),
                    SelectMode = token.Value<int>("selectMode")
                };

                StorySection storySection = new StorySection(storySectionInfo, this);
                // With a duplicate id, the dictionary keeps the last section but the list keeps
                // both, so index-based lookups and GetSectionCount still see every record.
                _sections[storySectionInfo.Id] = storySection;
                _sectionList.Add(storySection);
            }
        }

        /// <summary>
        /// 解析剧情
        /// </summary>
        /// <param name="array"></param>
        private void ParsePlotNodes(JArray array)
        {
            foreach (JToken token in array)
            {
                ParsePlotNode(token);
            }
        }

        /// <summary>
        /// 解析剧情
        /// </summary>
        /// <param name="token"></param>
        private void ParsePlotNode(JToken token)
        {
            // A sectionId that names no parsed section gives the node a null section.
            StorySection section = GetSection(token.Value<string>("sectionId"));
            int type = token.Value<int>("type");
            PlotNode node;
            
            // The type picks the node subclass; only passive-response nodes read "score" and
            // "sound". Any other type value returns here, so that record is never stored and
            // cannot be found by id.
            switch (type)
            {
                case PlotNode.TYPE_PASSIVE_RESPONSE:
                    node = new ResponsePlotNode(section)
                    {
                        Score = token.Value<int>("score"),
                        SoundName = token.Value<string>("sound")
                    };
                    break;
                case PlotNode.TYPE_INITIATIVE_QUESTION:
                    node = new QuestionNode(section);
                    break;
                case PlotNode.TYPE_AUTOMATIC_TRIGGER:
                    node = new AutoTriggerNode(section);
                    break;
                default:
                    return;
            }

            node.Id = token.Value<string>("id");
            node.Action = token.Value<string>("action");
            node.EventState = token.Value<int>("eventState");
            node.Motion = token.Value<int>("motion");
            node.BotMotion = token.Value<int>("botMotion");
            node.Word = token.Value<string>("word");
            // "children" is optional; when it is missing or empty, ChildrenIds is not assigned
            // here.
            string childParams = token.Value<string>("children");
            if (!string.IsNullOrEmpty(childParams))
            {
                node.ChildrenIds = childParams.Split(SEPARATOR);
            }
            node.SelectMode = token.Value<int>("selectMode");
            // Registration happens last, so only nodes of a known type reach the lookup.
            _plotNodes[node.Id] = node;
        }

        /// <summary>
        /// 获取声音剪辑
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public AudioClip GetAudio(string name)
        {
            // Returns null for an empty name or a missing bundle; otherwise the clip is loaded
            // from the bundle by asset name on each call.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (_assetBundle == null)
            {
                return null;
            }
            
            return _assetBundle.LoadAsset<AudioClip>(name);
        }

        /// <summary>
        /// 获取全部剧情
        /// </summary>
        /// <returns></returns>
        public List<PlotNode> GetPlotNodes()
        {
            // Builds a new list on each call, so callers may change it without touching the
            // container's own map.
            List<PlotNode> nodes = new List<PlotNode>();
            if (_plotNodes != null && _plotNodes.Count > 0)
            {
                nodes.AddRange(_plotNodes.Values);
            }

            return nodes;
        }
        
        /// <summary>
        /// 获取剧情
        /// </summary>
        /// <param name="nodeId">剧情Id</param>
        /// <returns></returns>
        public PlotNode GetPlotNode(string nodeId)
        {
            // Returns null for an unknown id; nodeId must not be null, because
            // Dictionary.ContainsKey throws on a null key.
            return !_plotNodes.ContainsKey(nodeId) ? null : _plotNodes[nodeId];
        }
        
        /// <summary>
        /// 获取故事片段 通过 节选片段Id
        /// </summary>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        public StorySection GetSection(string sectionId)
        {
            return !_sections.ContainsKey(sectionId) ? null : _sections[sectionId];
        }

        /// <summary>
        /// 取得 分段剧情 通过 分段索引
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public StorySection GetSection(int index)
        {
            // Indexes follow the order of the section records in the JSON; an index outside
            // 0..Count-1 yields null.
            return index < 0 || index >= _sectionList.Count ? null : _sectionList[index];
        }

        /// <summary>
        /// 取得随机的 分段剧情 通过 分段类别
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public StorySection GetSpecialSection(int category)
        {
            // Collects every section of the given category in load order and returns one of them
            // at random, or null when none match.
            List<StorySection> specialSections = new List<StorySection>();
            foreach (StorySection section in _sectionList)
            {
                if (section.SectionInfo.Category == category)
                {
                    specialSections.Add(section);
                }
            }
            
            int count = specialSections.Count;
            // Random.Range with int bounds excludes the upper bound, so with three matches the
            // pick is index 0, 1 or 2, each equally likely.
            return count == 0 ? null : count == 1 ? specialSections[0] : specialSections[Random.Range(0, count)];
        }

        /// <summary>
        /// check total data
        /// </summary>
        /// <returns></returns>
        public int GetSectionCount()
        {
            return _sectionList.Count;
        }

        /// <summary>
        /// 拿一个适合当前时宸(系统时间)的版本，即时间线版本
        /// 或 测试的 category
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static StorySection GetMainSection(StoryContainer container)
        {
            // Picks one section at random among those whose category equals the one from
            // StoryConfig.GetCategoryByTime or is CATEGORY_NORMAL.
            if (container == null)
            {
                return null;
            }

            int sectionCount = container.GetSectionCount();
            if (sectionCount == 0)
            {
                return null;
            }

            // A lone section is returned whatever its category.
            if (sectionCount == 1)
            {
                return container.GetSection(0);
            }

            int category = Story.Helper.StoryConfig.GetCategoryByTime();
            // The retry loop below ends only when it draws a section of the wanted or the normal
            // category. This guard makes sure at least one exists, otherwise the loop would never
            // stop.
            if (container.GetSpecialSection(category) == null && container.GetSpecialSection(StorySection.CATEGORY_NORMAL) == null)
            {
                return null;
            }

            StorySection storySection;
            do
            {
                // Draws random indexes until one qualifies, so each qualifying section is equally
                // likely. Example: categories [2, 0, 3, 2] with time category 3 accept only index
                // 1 (normal) or index 2.
                storySection = sectionCount > 0 ? container.GetSection(UnityEngine.Random.Range(0, sectionCount)) : null;
                if (storySection == null)
                {
                    return null;
                }
            } while (storySection.SectionInfo.Category != category && storySection.SectionInfo.Category != StorySection.CATEGORY_NORMAL);

            return storySection;
        }

        /// <summary>
        /// 获得触发用的 分段剧情列表
        /// </summary>
        /// <param name="container"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public static List<StorySection> GetTriggerSections(StoryContainer container, int category)
        {
            if (container == null)
            {
                return null;
            }

            List<StorySection> list;
            int sectionCount = container.GetSectionCount();
            // With three sections or fewer, all of them are returned in load order and the
            // category is ignored; an empty container gives an empty list.
            if (sectionCount <= 3)
            {
                list = new List<StorySection>(sectionCount);
                for (int i = 0; i < sectionCount; i++)
                {
                    list.Add(container.GetSection(i));
                }

                return list;
            }

            if (category == StorySection.CATEGORY_NORMAL)
            {
                list = new List<StorySection>(2);
                // For the normal category, two sections are taken at the indexes returned by
                // Tools.GetRandoms for the range 0 to sectionCount.
                int[] rands = Tools.GetRandoms(0, sectionCount, 2);
                list.Add(container.GetSection(rands[0]));
                list.Add(container.GetSection(rands[1]));
                return list;
            }

            // Otherwise the list starts with one random section of the requested category; if
            // there is none, the null entry is removed again.
            list = new List<StorySection>(3) {container.GetSpecialSection(category)};
            list.Remove(null);
            // Distinct ids of sections outside the requested category, counted so that duplicate
            // ids do not raise the target below.
            HashSet<string> otherIds = new HashSet<string>();
            for (int i = 0; i < sectionCount; i++)
            {
                if (container.GetSection(i).SectionInfo.Category != category)
                {
                    otherIds.Add(container.GetSection(i).SectionInfo.Id);
                }
            }

            // The target is capped at 3 and at the number of sections that can actually be found,
            // so the loop can end. Example: one match and one other gives 2; one match and five
            // others gives 3.
            int wanted = System.Math.Min(3, list.Count + otherIds.Count);
            while (list.Count < wanted)
            {
                // Draws at random, skipping sections of the requested category and any section
                // whose id is already in the list, until the target is reached.
                StorySection randomSection = container.GetSection(UnityEngine.Random.Range(0, sectionCount));
                if (randomSection.SectionInfo.Category != category)
                {
                    bool alreadyAdded = false;
                    foreach (StorySection added in list)
                    {
                        if (added.SectionInfo.Id.Equals(randomSection.SectionInfo.Id))
                        {
                            alreadyAdded = true;
                        }
                    }

                    if (!alreadyAdded)
                    {
                        list.Add(randomSection);
                    }
                }
            }

            return list;
        }
    }
}
