/*
 * Builds the memory list screen by making one item from the Prefabs/Memory/MemoryItem prefab for
 * each entry that MemoryModel returns, and sets each item's click callback. A clicked memory opens
 * the "MemoryDetail" panel, passing it under the "memory" key, but only once all its chips are
 * collected. The back button goes back to the main scene and closes this panel when the transition
 * finishes. Show, back and click actions are reported through mate_memories_list.
 */
using System.Collections.Generic;
using Common.Application;
using Common.System.Base.UI.Core;
using Memory.entity;
using Memory.model;
using Memory.report;
using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    public class MemoryListPanelScript : BaseUi
    {
        private MemoryModel _mModel = new MemoryModel();

        public Transform rootPanel;
        public Button backButton;
        public Transform memoryPanel;
        public Camera _camera;

        public override void OnInitUi()
        {
            backButton.onClick.AddListener((() =>
            {
                TransitionManager.GetInstance()
                    .LoadMainScene(_camera, () =>
                    {
                         // The list is closed from the transition's callback, so it stays visible
                         // until the main scene has loaded.
                         UiManager.Instance.CloseUi("MemoryList", false);
                    });
                mate_memories_list.ReportAll(mate_memories_list.action_back, -1, -1);
            }));
            // The back button is already wired, so an unassigned panel still leaves a way out.
            if (memoryPanel == null) {
                KLog.Debug("MemoryPanel没有赋值");
                return;
            }
            var itemGameObject = Resources.Load<GameObject>("Prefabs/Memory/MemoryItem");
            var memoryWithChipInfos = _mModel.GetMemoryWithChipInfos();
            // Items are added under memoryPanel in the order the model's dictionary gives its
            // values.
            foreach (var memoryWithChipInfo in memoryWithChipInfos.Values) {
                var itemObject = Instantiate(itemGameObject, memoryPanel);
                var scriptRef = itemObject.GetComponent<MemoryItemScript>();
                if (scriptRef != null) {
                    scriptRef.SetMemoryChip(memoryWithChipInfo);
                    scriptRef.SetOnClickItemListener(OnClickMemoryItem);
                }
            }
            mate_memories_list.ReportAll(mate_memories_list.action_show, -1, -1);
        }

        public override void OnDestroyUi()
        {
            base.OnDestroyUi();
            _mModel = null;
        }

        private void OnClickMemoryItem(entity.Memory memory, Dictionary<int, Chip> chips)
        {
            if (memory == null || chips == null) {
                return;
            }
            // The click is reported before the completeness check, so clicks on incomplete
            // memories are recorded too.
            mate_memories_list.ReportAll(mate_memories_list.action_click, memory.Id, chips.Count);
            // Same rule as the item's completed flag: the unique chip count must reach
            // AmountChips.
            if (chips.Count < memory.AmountChips) {
                KLog.Debug("MemoryListPanelScript#OnClickMemoryItem: 卡片未收集完成");
                return;
            }
            var dict = new Dictionary<string, object> {{"memory", memory}};
            UiManager.Instance.OpenUi("MemoryDetail", dict, UiManager.Instance.transform);
        }
    }
}
