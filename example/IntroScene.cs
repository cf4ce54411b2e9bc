using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>The Intro scene: the menu and its panels, the waiting room, the cross-promotion window and the popups.</summary>
    public static class IntroScene
    {
        public static void Create()
        {
            Add<Camera>("MainCamera");
            Add<OrientationManager>("OrientationManager");
            var userDataService = Add<UserDataService>("UserDataService");
            Set(userDataService, "base_url", Host.serverUrl);
            Set(Add<UserDataServiceTester>("UserDataServiceTester"), "userDataService", userDataService);

            var canvas = Obj("Canvas").transform;
            var intro = Add<IntroManager>("IntroManager", canvas);
            Set(intro, "userDataService", userDataService);
            Set(intro, "audioSource", intro.gameObject.AddComponent<AudioSource>());
            Set(intro, "clips", Clips(typeof(NameOfClip)));

            // 메뉴
            var menu = Obj("Menu", canvas);
            intro.menuObject = menu;
            Set(intro, "userNameText", Text("UserName", menu.transform));
            Set(intro, "nationImage", Add<Image>("Nation", menu.transform));
            Set(intro, "newTankNoticeObject", Text("NewTankNotice", menu.transform, "NEW TANK").gameObject);

            var stageList = Obj("StageList", canvas, false);
            Button("StageList.SetActive", menu.transform, () => stageList.SetActive(true));
            Button("StageList.Hide", stageList.transform, () => stageList.SetActive(false));
            for (int level = 1; level <= CommonData.maxSingleLevel; level++)
            {
                var stage = Add<SinglePlayButton>("Stage" + level, stageList.transform);
                stage.level = level;
                stage.text = Text("Text", stage.transform);
                stage.lockIcon = Obj("Lock", stage.transform);
                stage.gameObject.AddComponent<Button>().onClick.AddListener(stage.PressPlayButton);
            }

            var tankPanel = CreateTankPanel(canvas);
            Button("TankPanel.SetActive", menu.transform, () => tankPanel.gameObject.SetActive(true));
            var optionPanel = CreateOptionPanel(canvas);
            Button("OptionPanel.Init", menu.transform, () => { optionPanel.gameObject.SetActive(true); optionPanel.Init(); });
            var rankPanel = CreateRankPanel(canvas);
            Button("RankPanel.Init", menu.transform, () => { rankPanel.gameObject.SetActive(true); rankPanel.Init(); });
            Set(intro, "multiWaitingRoomPanel", CreateWaitingRoom(canvas));
            Button("PressMultiPlay", menu.transform, intro.PressMultiPlay);

            var ad = Add<GuardianRaceAD>("GuardianRaceAD", canvas, false);
            Text("Title", ad.transform, "Guardian Race");
            Button("GoPlayStore", ad.transform, ad.GoPlayStore);
            Button("PressClose", ad.transform, ad.PressClose);
            Set(intro, "guardianRaceADObject", ad.gameObject);

            var achTester = Add<AchTester>("AchTester", menu.transform);
            Button("PressShowOrLogin", achTester.transform, achTester.PressShowOrLogin);
            Button("PressBurstAch", achTester.transform, achTester.PressBurstAch);
            Button("PressDeadAch", achTester.transform, achTester.PressDeadAch);
            Button("PressFistMissionCompleteAch", achTester.transform, achTester.PressFistMissionCompleteAch);

            PopupScene.Create();
        }

        static TankPanel CreateTankPanel(Transform canvas)
        {
            var panel = Add<TankPanel>("TankPanel", canvas, false);
            var tr = panel.transform;
            foreach (var field in new[] { "metal1CountText", "metal2CountText", "nameText", "weightText", "powerText", "armorText", "skillText", "burstNeedCountText", "notReadyText", "coolTimeText", "powerUpgradeText", "armorUpgradeText", "coolTimeUpgradeText" })
                Set(panel, field, Text(char.ToUpper(field[0]) + field.Substring(1).Replace("Text", ""), tr));
            Set(panel, "leftObj", Button("PressLeft", tr, panel.PressLeft).gameObject);
            Set(panel, "rightObj", Button("PressRight", tr, panel.PressRight).gameObject);
            Set(panel, "getReadButtonObj", Button("PressGetReady", tr, panel.PressGetReady).gameObject);
            Button("PressBack", tr, panel.PressBack);
            Set(panel, "powerUpgradeBtn", Add<Button>("PressUpgrade.Power", tr));
            Set(panel, "armorUpgradeBtn", Add<Button>("PressUpgrade.Armor", tr));
            Set(panel, "coolTimeUpgradeBtn", Add<Button>("PressUpgrade.CoolTime", tr));

            var ask = Add<TankUpgradeAskPanel>("TankUpgradeAskPanel", tr, false);
            Set(ask, "contentText", Text("Content", ask.transform));
            var metal1 = Obj("NeedMetal1", ask.transform);
            var metal2 = Obj("NeedMetal2", ask.transform);
            Set(ask, "metal1Obj", metal1);
            Set(ask, "metal2Obj", metal2);
            Set(ask, "needMetal1Text", Text("Count", metal1.transform));
            Set(ask, "needMetal2Text", Text("Count", metal2.transform));
            Set(ask, "confirmButtonObj", Button("PressConfirm", ask.transform, ask.PressConfirm).gameObject);
            Button("PressClose", ask.transform, ask.PressClose);
            Set(panel, "askPanel", ask);
            return panel;
        }

        static OptionPanel CreateOptionPanel(Transform canvas)
        {
            var panel = Add<OptionPanel>("OptionPanel", canvas, false);
            var tr = panel.transform;
            var nameInput = Add<InputField>("NameInput", tr);
            nameInput.onEndEdit.AddListener(text => panel.OnChangeName());
            Set(panel, "nameInputField", nameInput);
            Set(panel, "nationImage", Add<Image>("Nation", tr));
            Set(panel, "burstedTanksText", Text("BurstedTanks", tr));
            Set(panel, "wastedTanksText", Text("WastedTanks", tr));
            Button("PressOptionNation", tr, panel.PressOptionNation);
            Button("ClosePanel", tr, panel.ClosePanel);

            var nationPanel = Add<OptionNationPanel>("OptionNationPanel", tr, false);
            Set(nationPanel, "gridLayoutGroup", Add<GridLayoutGroup>("Grid", nationPanel.transform));
            Button("PressBack", nationPanel.transform, nationPanel.PressBack);
            var prefabs = Obj("Prefabs", null, false);
            var row = Add<OptionCountryRow>("OptionCountryRow", prefabs.transform);
            Set(row, "nationImage", row.gameObject.AddComponent<Image>());
            row.gameObject.AddComponent<Button>().onClick.AddListener(row.PressNation);
            Set(nationPanel, "optionNationRowPrefab", row.gameObject);
            Set(panel, "optionNationPanel", nationPanel);
            return panel;
        }

        static RankPanel CreateRankPanel(Transform canvas)
        {
            var panel = Add<RankPanel>("RankPanel", canvas, false);
            Set(panel, "singleUIParentTr", Obj("LocalList", panel.transform).transform);
            Set(panel, "multiUIParentTr", Obj("GlobalList", panel.transform).transform);
            Button("Close", panel.transform, panel.Close);
            var prefabs = Obj("Prefabs", null, false);
            var row = Add<UIRankRow>("UIRankRow", prefabs.transform);
            Set(row, "highlightColor", new Color(1, 0.8f, 0));
            foreach (var field in new[] { "rankTxt", "tankNameTxt", "nameTxt", "scoreTxt" }) Set(row, field, Text(field.Replace("Txt", ""), row.transform));
            Set(row, "nationImage", Add<Image>("Nation", row.transform));
            Set(panel, "uiRankRowPrefab", row.gameObject);
            return panel;
        }

        static MultiWaitingRoomPanel CreateWaitingRoom(Transform canvas)
        {
            var go = Obj("MultiWaitingRoomPanel", canvas, false);
            var chatText = Text("ChatText", go.transform);
            var chat = go.AddComponent<ChatPanel>();
            chat.ets = chatText.gameObject.AddComponent<ExpandChatTextSize>();
            chat.chatInputField = Add<InputField>("ChatInput", go.transform);
            Button("PressChatSubmitButton", chat.chatInputField.transform, chat.PressChatSubmitButton);
            Button("MultiWaitingRoomPanel.Hide", go.transform, () => go.SetActive(false));
            var panel = go.AddComponent<MultiWaitingRoomPanel>();
            panel.chatPanel = chat;
            panel.waitingCountText = Text("WaitingCount", go.transform);
            panel.playButtonObject = Button("JumpToMultiPlay", go.transform, panel.JumpToMultiPlay).gameObject;
            return panel;
        }
    }
}
