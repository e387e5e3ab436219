/*
 * String and integer codes for tutorial guides: action names, main-scene guide types and result
 * states for each guide.
 */
namespace Story.Scenes
{
    public static class StoryEventConstants
    {
        public static class Action
        {
            public const string ActionAlarmGuide = "AlarmGuide";
            public const string ActionClothesGuide = "ClothesGuide";
            public const string ActionMemoryGuide = "MemoryGuide";
            public const string ActionToolBoxGuide = "ToolBoxGuide";
            /// <summary>
            /// The value is "FeedingGuide", not "MainSceneGuide", so any comparison must use the
            /// value and not the constant's name.
            /// </summary>
            public const string ActionMainSceneGuide = "FeedingGuide";
        }

        public static class GuideType
        {
            //主场景的type
            public static class MainScene
            {
                public const int MemoryGuide = 1, FeedingGuide = 2, FillUserInfoGuide=3,HighFiveGuide=4;
            }
        }

        /// <summary>
        /// State codes are unique only within one guide: ClothesGuide's NeedShow and DoNotNeedShow
        /// reuse 3 and 4 from AlarmGuide, so a state must be read together with its guide.
        /// </summary>
        public static class EventState
        {
            public static class AlarmGuide
            {
                public const int Cancel = 1,
                    SettingFailed = 2,
                    FirstSetSuccessful = 3,
                    SetSuccessful = 4;
            }

            public static class ClothesGuide
            {
                public const int
                    ChangeSuccessful = 11,
                    NoChange = 12,
                    NeedShow = 3,
                    DoNotNeedShow = 4;
            }

            public static class FillUserInfoGuide
            {
                /// <summary>
                /// Each of the other guides keeps its results in its own tens: 21 for the tool box,
                /// 31 for memory, and 41 and 42 for user info.
                /// </summary>
                public const int
                    Finished = 41,
                    Cancel = 42
                    ;
            }

            public static class MemoryGuide
            {
                public const int
                    Finished = 31;
            }

            public static class ToolBoxGuide
            {
                public const int
                    Finished = 21;
            }
        }
    }
}
