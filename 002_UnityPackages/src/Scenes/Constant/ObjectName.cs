/*
 * Hierarchy paths, a prefab path and scene names kept as constants so every lookup uses one
 * spelling. The model paths are built by joining segments with '/', so renaming ModelRoot or
 * HumanModelRoot changes every path beneath them.
 */
namespace Scenes.Constant
{
    public static class ObjectName
    {
        public static class Model
        {

            private const string ModelRoot = "Models";
            private const string HumanModelRoot = ModelRoot + "/Human";
            /// <summary>
            /// Resolves to Models/Human/aii/BaoRoot/BaoAnimRoot, which is nested under ModelAii.
            /// </summary>
            public const string RobotModelRoot = HumanModelRoot + "/aii" + "/BaoRoot/BaoAnimRoot";
            
            
            public const string ModelAii = HumanModelRoot + "/aii";

            /// <summary>
            /// Resolves to Models/MothAudioTarget, directly under the root rather than under Human.
            /// </summary>
            public const string MothAudioSourceTarget = ModelRoot + "/" + "MothAudioTarget";
        }

        public static class MainSceneObject
        {
            /// <summary>
            /// A leading '/' anchors the path at a hierarchy root, while ForegroundCanvas and
            /// ChatButton are bare object names.
            /// </summary>
            public const string ROBOT_BUTTON = "/MainCanvas/Button";
            public const string ForegroundCanvas = "ForegroundCanvas";
            public const string ChatButton = "ChatButton";
        }

        public static class ToolBoxSceneObject
        {
            /// <summary>
            /// All five tool-box buttons sit directly under the root ToolBoxMainCanvas.
            /// </summary>
            public const string MEMORY_BUTTON = "/ToolBoxMainCanvas/MemoryButton";
            public const string CLOTHES_BUTTON = "/ToolBoxMainCanvas/ClothesButton";
            public const string SHOP_BUTTON = "/ToolBoxMainCanvas/ShopButton";
            public const string ALARM_BUTTON = "/ToolBoxMainCanvas/AlarmButton";
            public const string PHONE_BUTTON = "/ToolBoxMainCanvas/PhoneButton";
        }

        public static class PersonalInfo
        {
            public const string RootPrefab = "Prefabs/PersonalInfo/PersonalInfo";
        }
    }


    public static class SceneName
    {
        public const string MAIN_SCENE = "MainScene";
        public const string TOOL_BOX_SCENE = "ToolBoxScene";
        public const string MEMORY_SCENE = "MemoryScene";
        public const string CLOTHES_SCENE = "ClothesScene";
        public const string SHOP_SCENE = "ShopScene";
        public const string ALARM_SCENE = "AlarmScene";
        public const string SPLASH_SCENE = "Splash";
    }

}
