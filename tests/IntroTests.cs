/*
 * Drives the Intro scene through its buttons and checks what each menu job leaves on screen and in
 * CommonData. Each test loads the scene with LoadIntro, presses objects by name with Click, and
 * reads labels with TextOf. Active reports whether a named object is present, and Sound reads the
 * clip currently set on the intro manager's AudioSource. Some tests set CommonData or upgrade
 * levels before loading, so the scene starts from that state. The last test restarts the engine
 * and reads the values back through the saved prefs file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The intro menu's jobs, through the Intro scene as the start builds it.</summary>
public class IntroTests : GameTest
{
    /// <summary>
    /// FindObjectsOfType skips inactive objects, so this is true only while some active object
    /// carries the name; a hidden panel reads as absent.
    /// </summary>
    static bool Active(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name); }
    static string Sound() { return IntroManager.Instance.GetComponent<AudioSource>().clip.name; }

    [Fact]
    public void FirstStartShowsTheCrossPromotionInsteadOfTheMenu()
    {
        // With false passed, the test expects the cross-promotion object to cover the menu.
        // Closing it reveals the menu and sets CommonData.isShowGRAD.
        LoadIntro(false);
        Assert.True(Active("GuardianRaceAD"));
        Assert.False(Active("Menu"));
        Click("PressClose");
        Assert.True(Active("Menu"));
        Assert.False(Active("GuardianRaceAD"));
        Assert.True(CommonData.isShowGRAD);
        // A first start shows the default name "English rider" and the "us" flag sprite.
        Assert.Equal("English rider", TextOf("UserName"));
        Assert.Equal("us", Find<Image>("Menu/Nation").sprite.name);
        // Screen orientation is checked only after one second of play has passed.
        Seconds(1);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void StageListOpensTheFirstStageOnly()
    {
        LoadIntro();
        Click("StageList.SetActive");
        // Only stage 1 carries a label; stage 2's text is empty and a Lock object is shown.
        Assert.Equal("vs 1", TextOf("1/Text"));
        Assert.Equal("", TextOf("2/Text"));
        Assert.True(Active("Lock"));
        Click("2");
        // A locked stage only plays the error clip and keeps Intro as the active scene.
        Assert.Equal("ButtonError", Sound());
        Assert.Equal("Intro", SceneManager.activeScene);
        Click("1");
        Assert.True(Active("LoadingBar"));
        Frames(5);
        Assert.Equal("Single", SceneManager.activeScene);
        Assert.Equal(1, CommonData.curSelectedSingleLevel);
    }

    [Fact]
    public void GaragePagesThroughTheFiveTanks()
    {
        // Setting openedNewTank before loading makes the menu show NewTankNotice, and opening the
        // garage clears it.
        CommonData.openedNewTank = true;
        LoadIntro();
        Assert.True(Active("NewTankNotice"));
        Click("TankPanel.SetActive");
        Assert.False(Active("NewTankNotice"));
        Assert.Equal("Panther", TextOf("TankPanel/Name"));
        // Paging starts at Panther with PressLeft hidden. Tiger is not yet opened, so
        // PressGetReady is hidden and NotReady says which stage to clear.
        Assert.False(Active("PressLeft"));
        Assert.True(Active("PressGetReady"));
        Click("PressRight");
        Assert.Equal("Tiger", TextOf("TankPanel/Name"));
        Assert.Equal("Clear Mission 2 to open", TextOf("NotReady"));
        Assert.False(Active("PressGetReady"));
        // One click to Tiger plus three more reaches the fifth and last tank, StugIII, where
        // PressRight is hidden; one step back lands on Sherman.
        for (int i = 0; i < 3; i++) Click("PressRight");
        Assert.Equal("StugIII", TextOf("TankPanel/Name"));
        Assert.False(Active("PressRight"));
        Click("PressLeft");
        Assert.Equal("Sherman", TextOf("TankPanel/Name"));
    }

    [Fact]
    public void UpgradeSpendsMetalsUntilTheMaximum()
    {
        LoadIntro();
        Click("TankPanel.SetActive");
        Click("PressUpgrade.Power");
        // The first Power upgrade costs 5 metal 2 and no metal 1. After confirming, 5 remain, so
        // the start held 10, and the second confirm is refused with a message.
        Assert.Equal("5", TextOf("NeedMetal2/Count"));
        Assert.False(Active("NeedMetal1"));
        Click("PressConfirm");
        Assert.Equal("+10", TextOf("TankPanel/PowerUpgrade"));
        Assert.Equal("5", TextOf("Metal2Count"));
        Click("PressUpgrade.Power");
        Click("PressConfirm");
        Assert.Equal("Not Enough Silver Metal", TextOf("SystemMessage/Message"));
        Click("SystemMessage/PressCloseButton");
        Click("PressClose");

        Click("PressRight");
        // Upgrading Tiger, which is not yet opened, is refused with its own message.
        Click("PressUpgrade.Armor");
        Click("PressConfirm");
        Assert.Equal("Open Tiger first", TextOf("SystemMessage/Message"));

        // CoolTime is set straight to level 5. Paging away and back re-shows Tiger with that
        // level, and its CoolTime upgrade button is then hidden.
        CommonFunction.SetTankUpgrade(NameOfTank.Tiger, TypeOfUpgrade.CoolTime, 5);
        Click("PressLeft");
        Click("PressRight");
        Assert.False(Active("PressUpgrade.CoolTime"));
    }

    [Fact]
    public void OptionsRenameAndPickANation()
    {
        CommonData.singleGameDestroyTank = 3;
        CommonData.multiGameDestroyTank = 2;
        LoadIntro();
        Click("OptionPanel.Init");
        // BurstedTanks sums both kill counters set above: 3 single plus 2 multi gives "5".
        Assert.Equal("5", TextOf("BurstedTanks"));
        Find<InputField>("NameInput").text = "Ace";
        // Setting InputField.text from code does not raise onEndEdit, so the event is invoked by
        // hand to commit the name.
        Find<InputField>("NameInput").onEndEdit.Invoke("Ace");
        Assert.Equal("Ace", TextOf("UserName"));
        Click("PressOptionNation");
        // Backing out once and reopening must still give one grid cell per Nations value.
        Click("OptionNationPanel/PressBack");
        Click("PressOptionNation");
        Assert.Equal(Enum.GetValues(typeof(Nations)).Length, Find<GridLayoutGroup>("Grid").transform.childCount);
        Click("KR");
        Assert.False(Active("OptionNationPanel"));
        // Picking KR closes the picker and updates both the options flag and the menu flag.
        Assert.Equal("kr", Find<Image>("OptionPanel/Nation").sprite.name);
        Assert.Equal("kr", Find<Image>("Menu/Nation").sprite.name);
    }

    [Fact]
    public void PopupsFollowTheCallbacksGiven()
    {
        LoadIntro();
        bool closed = false;
        // The fourth argument becomes the close button's label. Pressing close runs the given
        // callback and hides the panel.
        PopupCanvas.Instance.InitSystemMessage("Hello", () => closed = true, true, "Back");
        Assert.Equal("Back", TextOf("PressCloseButton/Label"));
        Click("SystemMessage/PressCloseButton");
        Assert.True(closed);
        Assert.False(Active("SystemMessage"));

        var confirm = UnityEngine.Object.FindObjectOfType<SystemInputConfirmPanel>();
        string typed = null;
        // With no confirm callback neither button shows; with one, only PressConfirmButton shows.
        // With both callbacks, PressOKButton is pressed and hands the typed text over.
        confirm.Init("Name?", "Kim", "name", null, null);
        Assert.False(Active("PressOKButton") || Active("PressConfirmButton"));
        confirm.Init("Name?", "Kim", "name", input => typed = input.text, null);
        Assert.True(Active("PressConfirmButton"));
        Assert.False(Active("PressOKButton"));
        confirm.Init("Name?", "Lee", "name", input => typed = input.text, () => closed = false);
        Click("PressOKButton");
        Assert.Equal("Lee", typed);
        // closed is still true from the first popup, so reading false shows the last Init's close
        // callback ran.
        Click("InputConfirm/PressCloseButton");
        Assert.False(closed);
        Assert.False(Active("InputConfirm"));
    }

    [Fact]
    public void SettingsAreThereAtTheNextStart()
    {
        LoadIntro();
        Click("TankPanel.SetActive");
        Click("PressUpgrade.Power");
        Click("PressConfirm");
        Click("PressGetReady");
        CommonData.UserName = "Ace";
        CommonData.UserCountry = Nations.DE;

        // The prefs file is copied and the variable pointed at the copy before Engine.Reset. After
        // the reset, the name, nation, upgrade, metals and selected tank can only come back from
        // what was saved.
        string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        File.Copy(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"), copy);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", copy);
        Engine.Reset();
        Load(SceneName.Intro);
        Assert.Equal("Ace", TextOf("UserName"));
        Assert.Equal("de", Find<Image>("Menu/Nation").sprite.name);
        Assert.Equal(1, CommonFunction.GetTankUpgrade(NameOfTank.Panther, TypeOfUpgrade.Power));
        // Metals read (2, 5): the Power upgrade took 5 of the 10 metal 2 and none of metal 1.
        Assert.Equal((2, 5), (CommonData.metal1Count, CommonData.metal2Count));
        Assert.Equal(NameOfTank.Panther, CommonData.curSelectedUserTank);
    }
}
