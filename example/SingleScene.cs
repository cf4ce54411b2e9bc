using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>The Single scene: the stage's map, the tanks' prefabs, the HUD, the result and menu panels.</summary>
    public static class SingleScene
    {
        public static void Create()
        {
            var prefabs = Obj("Prefabs", null, false).transform;
            var sgm = Add<SingleGameManager>("SingleGameManager");
            Set(sgm, "mapInfomer", TankPrefab.Map());
            Set(sgm, "userTankPrefab", TankPrefab.Create<TankControllerUser>(prefabs, "UserTank"));
            Set(sgm, "aiTankPrefab", TankPrefab.Create<TankControllerAI>(prefabs, "AITank"));
            TankPrefab.Effects(prefabs);
            var hud = Obj("HUD").transform;
            Set(sgm, "cameraFollower", TankPrefab.Hud(sgm, hud));
            var buttons = Add<ButtonManager>("ButtonManager", hud);
            Set(sgm, "buttonManager", buttons);

            sgm.cooltimeSlider = Slider("CoolTimeSlider", hud);
            sgm.magSlider = Slider("MagSlider", hud, v => buttons.SlideMagBar());
            sgm.redCountText = Text("RedCount", hud);
            sgm.blueCountText = Text("BlueCount", hud);
            Button("PressedMenu", hud, buttons.PressedMenu);
            Button("PressedFireButton", hud, buttons.PressedFireButton);
            Button("PressedJumpButton", hud, buttons.PressedJumpButton);
            sgm.skillButton1Object = Button("PressKillButton", hud, buttons.PressKillButton).gameObject;
            sgm.skillButton2Object = Button("PressGuadedMissileButton", hud, buttons.PressGuadedMissileButton).gameObject;
            var autoFire = Button("ToggleAutoFireButton", hud, buttons.ToggleAutoFireButton);
            sgm.autoFireButtonImage = autoFire.gameObject.AddComponent<Image>();
            sgm.autoFireButtonImages = new[] { new Sprite { name = "AutoFireOff" }, new Sprite { name = "AutoFireOn" } };

            var result = Add<ResultPanel>("ResultPanel", hud);
            result.targetObject = Obj("Result", result.transform);
            var box = result.targetObject.transform;
            result.titleText = Text("Title", box);
            result.timeText = Text("Time", box);
            result.killText = Text("Kill", box);
            result.materialObject = Obj("Material", box);
            Set(result, "metal1Text", Text("Metal1", result.materialObject.transform));
            Set(result, "metal2Text", Text("Metal2", result.materialObject.transform));
            result.mainMenuObject = Button("PressMainMenu", box, result.PressMainMenu).gameObject;
            result.replayObject = Button("PressReplay", box, result.PressReplay).gameObject;
            result.nextObject = Button("PressNext", box, result.PressNext).gameObject;
            Set(sgm, "resultPanel", result);

            var menu = Add<SingleMenuPanel>("SingleMenuPanel", hud);
            menu.targetObject = Obj("Menu", menu.transform);
            Text("Title", menu.targetObject.transform, "PAUSE");
            Button("PressResume", menu.targetObject.transform, menu.PressResume);
            Button("PressLeave", menu.targetObject.transform, menu.PressLeave);
            sgm.singleMenuPanel = menu;

            PopupScene.Create();
        }
    }
}
