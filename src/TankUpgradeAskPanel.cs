/*
 * Asks the player to confirm one tank upgrade and applies it if the metals and ownership allow.
 * Set records the tank, the upgrade type and the calling TankPanel, prices the next level through
 * CommonFunction.NeedUpgradeMetal and fills in the cost display. PressConfirm checks both metal
 * counts and ownership, then upgrades and refreshes the TankPanel before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankUpgradeAskPanel : MonoBehaviour 
{
    #region Variables
    [SerializeField]
    private Text contentText;
    [SerializeField]
    private Text needMetal1Text;
    [SerializeField]
    private Text needMetal2Text;
    [SerializeField]
    private GameObject confirmButtonObj;
    [SerializeField]
    private GameObject metal1Obj;
    [SerializeField]
    private GameObject metal2Obj;
    private int metal1Count;
    private int metal2Count;
    private NameOfTank tankName;
    private TypeOfUpgrade typeOfUpgrade;
    private TankPanel tankPanel;
    #endregion
    
    public void Set(TankPanel tankPanel, Tank tank, TypeOfUpgrade typeOfUpgrade)
    {
        bool _isMaxLevel = false;
        tankName = tank.nameOfTank;
        this.typeOfUpgrade = typeOfUpgrade;
        this.tankPanel = tankPanel;
        // Prices from the tank's current level for the chosen type, which
        // TankPanel.SetTankUpgradeUI stored on the spec. NeedUpgradeMetal writes out both costs
        // and whether that level is already the maximum.
        switch(typeOfUpgrade)
        {
            case TypeOfUpgrade.Power : 
                CommonFunction.NeedUpgradeMetal(tank.powerUpgrade, typeOfUpgrade, out metal1Count, out metal2Count, out _isMaxLevel);
            break;
            
            case TypeOfUpgrade.Armor : 
                CommonFunction.NeedUpgradeMetal(tank.armorUpgrade, typeOfUpgrade, out metal1Count, out metal2Count, out _isMaxLevel);
            break;

            case TypeOfUpgrade.CoolTime : 
                CommonFunction.NeedUpgradeMetal(tank.coolTimeUpgrade, typeOfUpgrade, out metal1Count, out metal2Count, out _isMaxLevel);
            break;
        }
        
        // At max level the cost rows and confirm button are hidden, so the panel can only be
        // closed.
        if(_isMaxLevel)
        {
            metal1Obj.SetActive(false);
            metal2Obj.SetActive(false);
            contentText.text = "MAX LEVEL";
            confirmButtonObj.SetActive(false);
        }
        else
        {
            // A zero cost hides that metal's row, so an upgrade that needs only one metal shows a
            // single price.
            if(metal1Count > 0)
            {
                metal1Obj.SetActive(true);
                needMetal1Text.text = metal1Count.ToString("n0");
            }
            else
            {
                metal1Obj.SetActive(false);
            }

            if(metal2Count > 0)
            {
                metal2Obj.SetActive(true);
                needMetal2Text.text = metal2Count.ToString("n0");
            }
            else
            {
                metal2Obj.SetActive(false);
            }

            contentText.text = string.Format("UPGRADE '{0}' OF '{1}' ", typeOfUpgrade.ToString(), tank.nameOfTank.ToString()); 
            confirmButtonObj.SetActive(true);
        }
    }

    public void PressConfirm()
    {
        // The checks run in order: metal1, then metal2, then ownership. The first failure plays
        // the error sound, shows a popup and returns with the panel still open and nothing spent.
        if(CommonData.metal1Count < metal1Count)
        {
            IntroManager.Instance.PlaySound(NameOfClip.ButtonError);
            PopupCanvas.Instance.InitSystemMessage("Not Enough Gold Metal", null, true, "Back");
            return;
        }
        if(CommonData.metal2Count < metal2Count)
        {
            IntroManager.Instance.PlaySound(NameOfClip.ButtonError);
            PopupCanvas.Instance.InitSystemMessage("Not Enough Silver Metal", null, true, "Back");
            return;
        }
        if(!CommonFunction.IsOwnedUserTank(tankName))
        {
            IntroManager.Instance.PlaySound(NameOfClip.ButtonError);
            PopupCanvas.Instance.InitSystemMessage(string.Format("Open {0} first", tankName.ToString()), null, true, "Back");
            return;
        }
        
        // After DoUpgrade the stored TankPanel redraws its metal counts and upgrade labels, so Set
        // must have run first to supply tankPanel.
        CommonFunction.DoUpgrade(tankName, typeOfUpgrade, metal1Count, metal2Count);
        tankPanel.SetMetalUI();
        tankPanel.SetTankUpgradeUI();
        PressClose();
    }
    public void PressClose()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        gameObject.SetActive(false);
    }
}
