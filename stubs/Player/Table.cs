// Stand-in for the game's scenes and prefabs (engine assets, not shipped): the scripts each scene and prefab carries.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Table
    {
        const string Ui = "UnityEngine.UI.", Cubism = "Live2D.Cubism.Core.";

        static readonly (string name, string type)[] SceneScripts =
        {
            ("UseShieldLog", "Shield.Log.Example.UseShieldLog, ShieldLogExample"),
            ("UseLogBuglyExt", "Shield.Log.BuglyExt.Example.UseLogBuglyExt, ShieldLogBuglyExtExample"),
            ("UsePluginsPlatform", "Plugins.Platform.Example.UsePluginsPlatform, PluginsPlatformExample"),
            ("Splash", "Scenes.SplashScene"),
            ("MainScene", "Scenes.MainScene"),
            ("TransitionScene", "Scenes.TransitionScene"),
            ("ToolBoxScene", "Scenes.ToolBoxScene"),
            ("AlarmScene", "Scenes.AlarmScene"),
            ("MemoryScene", "Memory.MemoryScene"),
            ("ClothesScene", "Wardrobe.WardrobeScene"),
        };

        static readonly (string path, string types)[] SceneObjects =
        {
            ("MainScene/Main Camera", "UnityEngine.Camera TouchParticleController"),
            ("MainScene/ForegroundCanvas", "UnityEngine.Canvas " + Ui + "GraphicRaycaster"),
            ("MainScene/ForegroundCanvas/ChatButton", Ui + "Image " + Ui + "Button Main.ChatButtonController"),
            ("MainScene/ForegroundCanvas/ChatButton/HeartButton", "UnityEngine.Animator"),
            ("MainScene/ForegroundCanvas/MemoryButton", Ui + "Image " + Ui + "Button"),
            ("MainScene/ForegroundCanvas/DialogSelect/dialogOptionTransforms/1", Ui + "Image"),
            ("MainScene/ForegroundCanvas/DialogSelect/dialogOptionTransforms/1/Text", Ui + "Text"),
            ("MainScene/ForegroundCanvas/DialogSelect/dialogOptionTransforms/2", Ui + "Image"),
            ("MainScene/ForegroundCanvas/DialogSelect/dialogOptionTransforms/2/Text", Ui + "Text"),
            ("MainScene/ForegroundCanvas/DialogSelect/dialogOptionTransforms/3", Ui + "Image"),
            ("MainScene/ForegroundCanvas/DialogSelect/dialogOptionTransforms/3/Text", Ui + "Text"),
            ("MainScene/ForegroundCanvas/DialogSelect", "DialogSelectController"),
            ("MainScene/Models/Human/aii", "UnityEngine.Animator " + Cubism + "CubismModel Live2D.Cubism.Framework.Raycasting.CubismRaycaster Models.Human.HumanController Models.Skins.ModelSkinController Models.Human.HumanGravitySensorController Models.LookAtTargetController Models.ModelAnimationController Live2D.Cubism.Framework.LookAt.CubismLookController"),
            ("MainScene/Models/Human/aii/Parameters/Param", Cubism + "CubismParameter"),
            ("MainScene/Models/Human/aii/Parameters/PARAM_BODY_ANGLE_Z", Cubism + "CubismParameter"),
            ("MainScene/Models/Human/aii/Parameters/PARAM_ANGLE_Z", Cubism + "CubismParameter"),
            ("MainScene/Models/Human/aii/Parameters/PARAM_ANGLE_X", Cubism + "CubismParameter"),
            ("MainScene/Models/Human/aii/Parameters/PARAM_ANGLE_Y", Cubism + "CubismParameter"),
            ("MainScene/Models/Human/aii/BaoRoot", "Models.Robot.RobotGravityController"),
            ("MainScene/Models/Human/aii/BaoRoot/BaoAnimRoot", "UnityEngine.Animator Models.Robot.RobotController BaoFaceFrameController"),
            ("MainScene/Models/Human/aii/BaoRoot/BaoAnimRoot/Body", "UnityEngine.Collider2D"),
            ("MainScene/Models/MothAudioTarget", "UnityEngine.AudioSource"),
            ("MainScene/MainCanvas", "UnityEngine.Canvas " + Ui + "GraphicRaycaster Models.CanvasRayCastFilterController"),
            ("MainScene/MainCanvas/TopBar/_gift", "UnityEngine.Animator " + Ui + "Image Main.GiftScript Business.GameObjForUpGrade"),
            ("MainScene/MainCanvas/TopBar/_sandClock", Ui + "Image " + Ui + "Button Main.SandClockController"),
            ("MainScene/MainScene/AlarmLogo", "Main.AlarmLogo"),
            ("MainScene/MainScene/_meetDays", Ui + "Text UITextGradient SetDirty"),
            ("ToolBoxScene/Main Camera", "UnityEngine.Camera"),
            ("ToolBoxScene/ToolBoxScene/Alarm", "Toolbox.ToolboxAlarm"),
            ("ToolBoxScene/ToolBoxScene/Clothes", "Toolbox.ToolboxClothes"),
            ("ToolBoxScene/ToolBoxScene/BaoHologram", "UnityEngine.Animator ToolBoxBaoHologramController"),
        };

        static readonly (string path, string types)[] Prefabs =
        {
            ("Prefabs/UI/NormalCanvas", "UnityEngine.Canvas " + Ui + "GraphicRaycaster"),
            ("Prefabs/UI/CacheCanvas", "UnityEngine.Canvas"),
            ("Prefabs/UI/UiSplash", "Splash.SplashScript"),
            ("Prefabs/UI/UiPrefacePlot", "Splash.PrefacePlotScript"),
            ("Prefabs/UI/UiNormalWebview", "Common.Application.Widget.NormalWebviewScript"),
            ("Prefabs/UI/UiFullScreenWebview", "Common.Application.Widget.FullScreenWebview"),
            ("Prefabs/UI/UiAlarmMain:_repeatContainer/_weekDayList/1", Ui + "Image Alarm.WeekDayItem"),
            ("Prefabs/UI/UiAlarmMain:_repeatContainer/_weekDayList/2", Ui + "Image Alarm.WeekDayItem"),
            ("Prefabs/UI/UiAlarmMain:_repeatContainer/_weekDayList/3", Ui + "Image Alarm.WeekDayItem"),
            ("Prefabs/UI/UiAlarmMain:_repeatContainer/_weekDayList/4", Ui + "Image Alarm.WeekDayItem"),
            ("Prefabs/UI/UiAlarmMain:_repeatContainer/_weekDayList/5", Ui + "Image Alarm.WeekDayItem"),
            ("Prefabs/UI/UiAlarmMain:_repeatContainer/_weekDayList/6", Ui + "Image Alarm.WeekDayItem"),
            ("Prefabs/UI/UiAlarmMain:_repeatContainer/_weekDayList/7", Ui + "Image Alarm.WeekDayItem"),
            ("Prefabs/UI/UiAlarmMain:_repeatContainer", "Alarm.WeekDayController"),
            ("Prefabs/UI/UiAlarmMain:_timeContainer/_hourIncImage/HourIncreaseImage", Ui + "Image"),
            ("Prefabs/UI/UiAlarmMain:_timeContainer/_hourDecImage/HourDecreaseImage", Ui + "Image"),
            ("Prefabs/UI/UiAlarmMain:_timeContainer/_minuteIncImage/MinuteIncreaseImage", Ui + "Image"),
            ("Prefabs/UI/UiAlarmMain:_timeContainer/_minuteDecImage/MinuteDecreaseImage", Ui + "Image"),
            ("Prefabs/UI/UiAlarmMain", "Alarm.AlarmController"),
            ("Prefabs/UI/ToolboxRoot:_firstGuideGroup/_firstGuideItem", Ui + "Image " + Ui + "Button"),
            ("Prefabs/UI/ToolboxRoot:_guideItemGroup/_clothesGuide", Ui + "Image " + Ui + "Button"),
            ("Prefabs/UI/ToolboxRoot", "Scenes.ToolBoxScript"),
            ("Prefabs/UI/Settings", "Settings.SettingsScript"),
            ("Prefabs/UI/UiAbout", "Settings.AboutScript"),
            ("Prefabs/UI/PersonalInfo:_occupation/1", Ui + "Toggle Main.OccupationTag"),
            ("Prefabs/UI/PersonalInfo:_occupation/2", Ui + "Toggle Main.OccupationTag"),
            ("Prefabs/UI/PersonalInfo:_occupation/3", Ui + "Toggle Main.OccupationTag"),
            ("Prefabs/UI/PersonalInfo:_occupation/4", Ui + "Toggle Main.OccupationTag"),
            ("Prefabs/UI/PersonalInfo", "PersonalInformation.EditInformationScript"),
            ("Prefabs/UI/MemoryList", "Memory.MemoryListPanelScript"),
            ("Prefabs/UI/MemoryDetail", "Memory.MemoryDetailPanelScript"),
            ("Prefabs/UI/UiWardrobe:m_TabLayout/Suit", "Common.Application.Widget.CheckableTabUi"),
            ("Prefabs/UI/UiWardrobe:m_TabLayout/Hair", "Common.Application.Widget.CheckableTabUi"),
            ("Prefabs/UI/UiWardrobe:m_TabLayout/Background", "Common.Application.Widget.CheckableTabUi"),
            ("Prefabs/UI/UiWardrobe", "Wardrobe.WardrobeRootPanelScript"),
            ("Prefabs/UI/UiBuyDialog", Ui + "Button Wardrobe.BuyDialog"),
            ("Prefabs/UI/UiBuyLoadingDialog", "Common.System.Base.UI.Widget.BuyLoadingDialog"),
            ("Prefabs/UI/UiCoinNotEnoughDialog", "Common.System.Base.UI.Widget.CoinNotEnoughDialog"),
            ("Prefabs/Business/CoolingTimePanel", "UnityEngine.Canvas"),
            ("Prefabs/Business/GetRewardPanel", "Business.UpgradeAdDialog"),
            ("Prefabs/ToolBox/ChargeDialog", Ui + "Button"),
            ("Prefabs/ToolBox/ChargeCoinItem", "Common.System.Base.UI.Widget.ChargeCoinItem"),
            ("Prefabs/Common/Toast", "Common.Application.Widget.ToastScript"),
            ("Prefabs/MainScene/MessageBoxContainer:MessageBox/MessageText", Ui + "Text Common.System.Base.UI.Widget.PrinterEffectText"),
            ("Prefabs/MainScene/MessageBoxContainer", ""),
            ("Prefabs/MainScene/ChatOptionChooseListViewContainer:Background", Ui + "Image " + Ui + "Button"),
            ("Prefabs/MainScene/ChatOptionChooseListViewContainer:DialogSelectParticle", "UnityEngine.ParticleSystem"),
            ("Prefabs/MainScene/ChatOptionChooseListViewContainer:ChatOptionChooseListView/ChatOptionItemView", Ui + "Image " + Ui + "Button DialogButtonShineController"),
            ("Prefabs/MainScene/ChatOptionChooseListViewContainer:ChatOptionChooseListView/ChatOptionItemView/Text", Ui + "Text"),
            ("Prefabs/MainScene/ChatOptionChooseListViewContainer", ""),
            ("Prefabs/MainScene/ChatOptionItemView:Text", Ui + "Text"),
            ("Prefabs/MainScene/ChatOptionItemView", Ui + "Image " + Ui + "Button DialogButtonShineController"),
            ("Prefabs/MainScene/TipsMessageBoxContainer:Text", Ui + "Text"),
            ("Prefabs/MainScene/TipsMessageBoxContainer", ""),
            ("Prefabs/MainScene/HighFiveGuide:GuideHighFive", Ui + "Image " + Ui + "Button"),
            ("Prefabs/MainScene/HighFiveGuide", ""),
            ("Prefabs/PersonalInfo/PersonalInfo:_occupation/1", Ui + "Toggle Main.OccupationTag"),
            ("Prefabs/PersonalInfo/PersonalInfo:_occupation/2", Ui + "Toggle Main.OccupationTag"),
            ("Prefabs/PersonalInfo/PersonalInfo:_occupation/3", Ui + "Toggle Main.OccupationTag"),
            ("Prefabs/PersonalInfo/PersonalInfo:_occupation/4", Ui + "Toggle Main.OccupationTag"),
            ("Prefabs/PersonalInfo/PersonalInfo", "PersonalInformation.EditInformationScript"),
            ("Prefabs/Wardrobe/GoodsItem", Ui + "Image " + Ui + "Button"),
            ("Prefabs/Memory/MemoryItem", "Memory.MemoryItemScript"),
            ("Prefabs/Memory/Tangram_1", "Memory.TangramOne"),
            ("Prefabs/Memory/Tangram_4", "Memory.TangramFour"),
        };

        public static void Install()
        {
            foreach (var (name, type) in SceneScripts) Engine.Scenes[name] = Resolve(type);
            foreach (var (path, types) in SceneObjects) Engine.SceneObjects[path] = Types(types);
            Engine.Positions["MainScene/Models/Human/aii/BaoRoot/BaoAnimRoot/Body"] = new Vector3(1.5f, 3, 0);
            Engine.Links["MainScene._audioMouth"] = "Models/MothAudioTarget";
            Engine.Inactive.UnionWith(new[] { "MainScene/ForegroundCanvas/ChatButton", "MainScene/ForegroundCanvas/MemoryButton" });
            Engine.Links["MainScene.foregroundCanvas"] = "ForegroundCanvas";
            Engine.Links["MainScene.MemoryBtn"] = "ForegroundCanvas/MemoryButton";
            Engine.Links["MainScene.ChatButtonObj"] = "ForegroundCanvas/ChatButton";
            Engine.Links["MainScene._gift"] = "MainCanvas/TopBar/_gift";
            Engine.Links["MainScene._sandClock"] = "MainCanvas/TopBar/_sandClock";
            foreach (var canvas in new[] { "MainScene/ForegroundCanvas", "MainScene/MainCanvas" })
            {
                Engine.Links[canvas + ".renderMode"] = "ScreenSpaceCamera";
                Engine.Links[canvas + ".worldCamera"] = "Main Camera";
            }
            const string Aii = "MainScene/Models/Human/aii";
            foreach (var model in new[] { Aii, Aii + "/BaoRoot/BaoAnimRoot" })
            {
                Engine.Links[model + ".uiCamera"] = "Main Camera";
                Engine.Links[model + ".foregroundCanvas"] = "ForegroundCanvas";
            }
            Engine.Links[Aii + ".mainCanvas"] = "MainCanvas";
            Engine.Links[Aii + ".model"] = Engine.Links[Aii + ".Target"] = "Models/Human/aii";
            Engine.Sizes[Aii] = new Vector2(2.4f, 8);
            Engine.Links["MainScene/MainScene/_meetDays.m_graphic"] = "MainScene/_meetDays";
            foreach (var info in new[] { "Prefabs/UI/PersonalInfo", "Prefabs/PersonalInfo/PersonalInfo" })
                for (int i = 1; i <= 4; i++) Engine.Links[info + ":_occupation/" + i + "._tag"] = "_occupation/" + i;
            foreach (var (path, types) in Prefabs) Engine.Prefabs[path] = Types(types);
        }

        /// <summary>
        /// When an object's script is missing, Unity logs a warning; here any name that Resolve
        /// cannot find is dropped from the list without a message.
        /// </summary>
        static Type[] Types(string names) => names.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Resolve).Where(t => t != null).ToArray();

        public static Type Resolve(string name)
        {
            var parts = name.Split(',');
            var type = parts[0].Trim();
            return parts.Length > 1 ? Find(type, parts[1].Trim()) : typeof(Engine).Assembly.GetType(type) ?? Find(type, "UnityPackages");
        }

        static Type Find(string type, string assembly)
        {
            var a = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.GetName().Name == assembly);
            var file = Path.Combine(AppContext.BaseDirectory, assembly + ".dll");
            if (a == null && File.Exists(file))
                try { a = Assembly.Load(assembly); }
                catch (IOException) { a = Assembly.LoadFrom(file); }
            return a?.GetType(type);
        }
    }
}
