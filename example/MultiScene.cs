using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>The Multi scene: the map, the Photon tank prefab, the HUD, the mini map, the user list and the result panel.</summary>
    public static class MultiScene
    {
        public static void Create()
        {
            var prefabs = Obj("Prefabs", null, false).transform;
            var tank = TankPrefab.Create<TankControllerMulti>(prefabs, "TankMulti");
            tank.gameObject.AddComponent<PhotonView>();
            Set(tank, "mapMaker", tank.gameObject.AddComponent<MapMarker>());
            Resources.prefabs["TankMulti"] = tank.gameObject;
            TankPrefab.Effects(prefabs);

            var mgm = Add<MultiGameManager>("MultiGameManager");
            Set(mgm, "mapInfomer", TankPrefab.Map());
            Set(mgm, "clips", Clips(typeof(NameOfClip)));
            var hud = Obj("HUD").transform;
            Set(mgm, "cameraFollower", TankPrefab.Hud(mgm, hud));
            mgm.magSlider = Slider("MagSlider", hud, v => mgm.SlideMagBar());
            mgm.coolTimeImage = Add<Image>("CoolTime", hud);
            mgm.redCountText = Text("RedKills", hud);
            mgm.blueCountText = Text("BlueKills", hud);
            Set(mgm, "showText", Text("ComboText", hud));
            Button("PressFire", hud, mgm.PressFire);
            Button("PressJump", hud, mgm.PressJump);
            Button("PressScore", hud, mgm.PressScore);
            var autoFire = Button("ToggleAutoFire", hud, mgm.ToggleAutoFire);
            mgm.autoFireButtonImage = autoFire.gameObject.AddComponent<Image>();
            mgm.autoFireButtonImages = new[] { new Sprite { name = "AutoFireOff" }, new Sprite { name = "AutoFireOn" } };
            mgm.skillButton1Object = Add<Button>("FireSuperSkillAction.DoubleCannonBall", hud).gameObject;
            mgm.skillButton2Object = Add<Button>("FireSuperSkillAction.TripleCannonBall", hud).gameObject;
            mgm.skillButton3Object = Add<Button>("FireSuperSkillAction.GuardedMissile", hud).gameObject;
            mgm.skillButton4Object = Add<Button>("FireSuperSkillAction.BigBomb", hud).gameObject;

            var miniMap = Add<MapCanvasController>("MiniMap", hud);
            Set(miniMap, "mapTr", miniMap.gameObject.GetComponent<RectTransform>());
            Set(miniMap, "markerPrefab", Add<Image>("Marker", prefabs).gameObject);
            mgm.miniMapController = miniMap;

            var users = Add<UserListPanel>("UserListPanel", hud);
            users.redGridTr = Obj("RedGrid", users.transform).transform;
            users.blueGridTr = Obj("BlueGrid", users.transform).transform;
            foreach (var grid in new[] { users.redGridTr, users.blueGridTr })
                for (int i = 0; i < 20; i++)
                {
                    var row = Add<ChatUserRow>("Row" + (i + 1), grid);
                    row.nameText = Text("Name", row.transform);
                    row.killText = Text("Kill", row.transform);
                    row.deathText = Text("Death", row.transform);
                }
            Set(mgm, "userListPanel", users);

            var result = Add<MultiResultPanel>("MultiResultPanel", hud);
            result.targetObject = Obj("Result", result.transform, false);
            Set(result, "redContentObj", Add<RectTransform>("RedContent", result.targetObject.transform));
            Set(result, "blueContentObj", Add<RectTransform>("BlueContent", result.targetObject.transform));
            result.buttonText = Text("Label", Button("PressButton", result.targetObject.transform, result.PressButton).transform);
            var rankRow = Add<MultiRankRow>("MultiRankRow", prefabs);
            Set(rankRow, "nationImage", rankRow.gameObject.AddComponent<Image>());
            foreach (var field in new[] { "rankText", "nameText", "killText", "deathText" }) Set(rankRow, field, Text(field.Replace("Text", ""), rankRow.transform));
            Set(result, "rankRowPrefab", rankRow.gameObject);
            Set(mgm, "multiResultPanel", result);

            PopupScene.Create();
        }
    }
}
