/*
 * Shared constants: integer flags and defaults, story ids, goods type codes and string keys naming
 * UI screens and dialogs.
 */
namespace Common.Application.Constant
{
    public class Config
    {
        /// <summary>
        /// Booleans as integers, with ERROR (-1) as a distinct third value.
        /// </summary>
        public const int TRUE = 1;
        public const int FALSE = 0;
        public const int ERROR = -1;

        /// <summary>
        /// Defaults for unset int, float and string values; the string default is empty rather than
        /// null.
        /// </summary>
        public const int DEFAULT_INT = 0;

        public const float DEFAULT_FLOAT = 0;

        public const string DEFAULT_STRING = "";
        
        /// <summary>
        /// The seven story ids run from 1 to 7 in order.
        /// </summary>
        public const int Memory_Story_1_Id = 1;
        public const int Memory_Story_2_Id = 2;
        public const int Memory_Story_3_Id = 3;
        public const int Memory_Story_4_Id = 4;
        public const int Memory_Story_5_Id = 5;
        public const int Memory_Story_6_Id = 6;
        public const int Memory_Story_7_Id = 7;
        
        /// <summary>
        /// GoodsType codes are not consecutive: 1, 2, then 16.
        /// </summary>
        public struct GoodsType
        {
            public const int HairStyle = 1;
            public const int Bg = 2;
            public const int ClothesSuit = 16;
        }

        /// <summary>
        /// Ui keys are string names for screens and dialogs; CoolingTimeAdDialog matches the class
        /// of the same name, while most others carry a Ui prefix.
        /// </summary>
        public struct Ui
        {
            public const string UiMemoryList = "MemoryList";
            public const string UiMemoryDetail = "MemoryDetail";
            public const string UiSettings = "Settings";
            public const string UiAbout = "UiAbout";
            public const string UiToolboxScene = "ToolboxRoot";
            public const string UiPersonalInfo = "PersonalInfo";
            public const string UiAlarmMain = "UiAlarmMain";
            public const string UiPrefacePlot = "UiPrefacePlot";
            public const string UiSplash = "UiSplash";
            public const string UiFullScreenWebview = "UiFullScreenWebview";
            public const string UiNormalWebview = "UiNormalWebview";
            public const string CoolingTimeAdDialog = "CoolingTimeAdDialog";
            public const string UpgradeAdDialog = "UpgradeAdDialog";
            public const string UiWardrobe = "UiWardrobe";
            public const string UiBuyDialog = "UiBuyDialog";
            public const string UiCoinNotEnoughDialog = "UiCoinNotEnoughDialog";
            public const string UiBuyLoadingDialog = "UiBuyLoadingDialog";
           
        }
    }
}
