/*
 * Shows the stats, upgrade levels and ownership state of one tank at a time, and lets the player
 * browse tanks, start upgrades and choose the tank to play. Start wires the upgrade buttons,
 * refreshes the metal counts and loads the selected tank. PressLeft and PressRight step
 * curViewTank through the tank enum and reload it with SetTankDataUI. The upgrade buttons open
 * TankUpgradeAskPanel with curTankSpec, and that panel calls SetMetalUI and SetTankUpgradeUI back
 * after an upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankPanel : MonoBehaviour 
{
    #region Variables
    [SerializeField]
    private Text metal1CountText;
    [SerializeField]
    private Text metal2CountText;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text weightText;
    [SerializeField]
    private Text powerText;
    [SerializeField]
    private Text armorText;
    [SerializeField]
    private Text skillText;
    [SerializeField]
    private Text burstNeedCountText;
    [SerializeField]
    private Text notReadyText;    
    [SerializeField]
    private Text coolTimeText;
    [SerializeField]
    private GameObject leftObj;
    [SerializeField]
    private GameObject rightObj;
    [SerializeField]
    private GameObject getReadButtonObj;
    [SerializeField]
    private Button powerUpgradeBtn;
    [SerializeField]
    private Button armorUpgradeBtn;
    [SerializeField]
    private Button coolTimeUpgradeBtn;
    [SerializeField]
    private Text powerUpgradeText;
    [SerializeField]
    private Text armorUpgradeText;
    [SerializeField]
    private Text coolTimeUpgradeText;
    /// <summary>
    /// The tank on display; PressGetReady copies it into CommonData, so browsing alone doesn't
    /// change the selection.
    /// </summary>
    private NameOfTank curViewTank;
    /// <summary>
    /// Filled by SetTankDataUI and given its upgrade levels by SetTankUpgradeUI; PressUpgrade hands
    /// it to the ask panel, which reads those levels to price the next upgrade.
    /// </summary>
    private Tank curTankSpec;
    [SerializeField]
    private TankUpgradeAskPanel askPanel;
    #endregion
    #region 基本的 method
    private void Start()
    {
        SetButtonEvent();
        SetNewTextButtonUI();
        SetMetalUI();
        // curViewTank has to be set before SetTankDataUI, which loads the spec for it.
        curViewTank = CommonData.curSelectedUserTank;
        SetTankDataUI();
    }

    public void SetMetalUI()
    {
        // The "n0" format prints whole numbers with group separators and no decimals, e.g. 12345
        // becomes 12,345 under an English culture.
        metal1CountText.text = CommonData.metal1Count.ToString("n0");
        metal2CountText.text = CommonData.metal2Count.ToString("n0");
    }
    #endregion
    #region custom methods
    private void SetButtonEvent()
    {
        // upgrade button evt
        powerUpgradeBtn.onClick.AddListener( () => { PressUpgrade(TypeOfUpgrade.Power); });
        armorUpgradeBtn.onClick.AddListener( () => { PressUpgrade(TypeOfUpgrade.Armor); });
        coolTimeUpgradeBtn.onClick.AddListener( () => { PressUpgrade(TypeOfUpgrade.CoolTime); });
    }

    private void SetNewTextButtonUI()
    {        
        // Clears the new-tank flag the first time the panel opens and asks IntroManager to refresh
        // its UI.
        if(CommonData.openedNewTank)
        {
            CommonData.openedNewTank = false;
            IntroManager.Instance.SetUI();
        }            
    }

    public void SetTankUpgradeUI()
    {
        // Each of the three blocks stores the saved level on curTankSpec and shows the total
        // bonus, or an empty label at level 0. It hides the button once the level reaches
        // UPGRADE_MAX_LEVEL. For example, a power level of 2 shows a plus sign followed by 2 times
        // POWER_UPGRADE_TIMES.
        int _upgradeCount = 0;
        // power
        _upgradeCount = CommonFunction.GetTankUpgrade(curTankSpec.nameOfTank, TypeOfUpgrade.Power);
        curTankSpec.powerUpgrade = _upgradeCount;
        powerUpgradeText.text = null;
        if(_upgradeCount != 0)
        {
            powerUpgradeText.text = string.Format("+{0}", _upgradeCount * CommonData.POWER_UPGRADE_TIMES);
        }
        if(_upgradeCount >= CommonData.UPGRADE_MAX_LEVEL)
        {            
            powerUpgradeBtn.gameObject.SetActive(false);
        }
        else
        {
            powerUpgradeBtn.gameObject.SetActive(true);
        }


        // armor
        _upgradeCount = CommonFunction.GetTankUpgrade(curTankSpec.nameOfTank, TypeOfUpgrade.Armor);
        curTankSpec.armorUpgrade = _upgradeCount;
        armorUpgradeText.text = null;
        if(_upgradeCount != 0)
        {
            armorUpgradeText.text = string.Format("+{0}", _upgradeCount * CommonData.ARMOR_UPGRADE_TIMES);
        }
        if(_upgradeCount >= CommonData.UPGRADE_MAX_LEVEL)
        {         
            armorUpgradeBtn.gameObject.SetActive(false);
        }
        else
        {
            armorUpgradeBtn.gameObject.SetActive(true);
        }

        // cool
        _upgradeCount = CommonFunction.GetTankUpgrade(curTankSpec.nameOfTank, TypeOfUpgrade.CoolTime);
        curTankSpec.coolTimeUpgrade = _upgradeCount;
        coolTimeUpgradeText.text = null;
        if(_upgradeCount != 0)
        {
            // Unlike power and armor, the cool-time bonus is formatted without a leading plus
            // sign.
            coolTimeUpgradeText.text = string.Format("{0}", _upgradeCount * CommonData.COOLTIME_UPGRADE_TIMES);
        }
        if(_upgradeCount >= CommonData.UPGRADE_MAX_LEVEL)
        {             
            coolTimeUpgradeBtn.gameObject.SetActive(false);
        }
        else
        {
            coolTimeUpgradeBtn.gameObject.SetActive(true);
        }
    }
    

    private void SetTankDataUI()
    {
        curTankSpec = TankDataManager.Instance.GetTankByNameOfTank(curViewTank);
        
        nameText.text = curTankSpec.nameOfTank.ToString();
        weightText.text = curTankSpec.mass.ToString("n0");
        powerText.text = curTankSpec.ATT.ToString("n0");
        armorText.text = curTankSpec.maxHP.ToString("n0");
        skillText.text = curTankSpec.superSkill.ToString();
        coolTimeText.text = curTankSpec.maxCoolTime.ToString("n0");
        burstNeedCountText.text = curTankSpec.maxBurstEnermyCountForSkill.ToString("n0");

        SetTankUpgradeUI();
        
        // Only owned tanks get the Get Ready button; for other tanks the label shows the unlock
        // condition text instead.
        if(CommonFunction.IsOwnedUserTank(curViewTank))
        {
            getReadButtonObj.SetActive(true);
            notReadyText.text = string.Empty;
        }
        else
        {
            getReadButtonObj.SetActive(false);
            notReadyText.text = CommonFunction.GetOpenConditionForTank(curViewTank);
        }

        // Panther hides the left arrow, StugIII hides the right arrow, and any other tank shows
        // both.
        if(curViewTank.Equals(NameOfTank.Panther))
        {
            leftObj.SetActive(false);
        }
        else if(curViewTank.Equals(NameOfTank.StugIII))
        {
            rightObj.SetActive(false);
        }
        else
        {
            leftObj.SetActive(true);
            rightObj.SetActive(true);
        }
    }
    #endregion
    #region custom methods
    /// <summary>
    /// Opens the confirmation panel for this tank and upgrade type; nothing is spent until the
    /// player confirms there.
    /// </summary>
    public void PressUpgrade(TypeOfUpgrade upgrade)
    {
        askPanel.gameObject.SetActive(true);
        askPanel.Set(this, curTankSpec, upgrade);
    }
    public void PressGetReady()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        CommonData.curSelectedUserTank = curViewTank;
        gameObject.SetActive(false);
    }
    public void PressLeft()
    {
        int _tempInt = (int)curViewTank;
        int _newIndex = _tempInt - 1;
        
        // At index 0 there is no previous tank, so the press plays the error sound and leaves the
        // view unchanged.
        if(_newIndex < 0)
        {
            IntroManager.Instance.PlaySound(NameOfClip.ButtonError);
            return;
        }

        IntroManager.Instance.PlaySound(NameOfClip.Button);
        curViewTank = (NameOfTank)_newIndex;
        SetTankDataUI();
    }
    public void PressRight()
    {
        int _tempInt = (int)curViewTank;
        int _newIndex = _tempInt + 1;
        
        // Only enum indexes 0 through 4 are browsed, e.g. from 4 the new index 5 is rejected with
        // the error sound.
        if(_newIndex >= 5)
        {
            IntroManager.Instance.PlaySound(NameOfClip.ButtonError);
            return;
        }
        
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        curViewTank = (NameOfTank)_newIndex;
        SetTankDataUI();
    }
    public void PressBack()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        gameObject.SetActive(false);
    }
    #endregion
}
