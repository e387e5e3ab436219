/*
 * Paths of audio clips under Resources, grouped into background music and sound effects. Every
 * path is assembled at compile time from the root constants, so moving a folder means editing only
 * AudioRoot, BgmRoot or SoundEffectRoot.
 */
namespace Common.Application.Constant {
    /// <summary>
    /// 资源文件都放在resources下的子文件夹,所以此文件设置的路径都从resources下开始
    /// </summary>
    public static class AudioConstants {
        // 根目录分类
        private const string AudioRoot = "Audio";
        private const string BgmRoot = AudioRoot + "/Bgm";
        private const string SoundEffectRoot = AudioRoot + "/SoundEffect";

        // 背景音乐
        public static class Bgm {
            /// <summary>
            /// For example, DefaultBgm resolves to "Audio/Bgm/default_bgm", with no file extension.
            /// </summary>
            public const string DefaultBgm = BgmRoot + "/default_bgm";
            public const string SecondPageBgm = BgmRoot + "/second_bgm";
        }

        // 音效
        public static class SoundEffect {
            public const string DefaultUiEffect = SoundEffectRoot + "/default_click_ui";
            public const string ClickHumanModelEffect = SoundEffectRoot + "/click_human";
            public const string ClickChatItemEffect = SoundEffectRoot + "/click_chat_item";
            public const string ClickTimeSelect = SoundEffectRoot + "/number_select";
            public const string Raining = SoundEffectRoot + "/raining";
            public const string BoxShaSha = SoundEffectRoot + "/box_shasha_effect";
            public const string OpenDoor = SoundEffectRoot + "/open_door";
        }
    }
}
