/*
 * Options screen that shows combined kill and death totals plus the stored name and nation flag.
 * It writes name and nation changes back to shared data and refreshes the intro screen after each
 * change. It also opens the nation picker, whose rows call SetNation and then
 * PressOptionNationHide.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionPanel : MonoBehaviour
{
    [SerializeField] private InputField nameInputField;
    [SerializeField] private Image nationImage;
    [SerializeField] private Text burstedTanksText;
    [SerializeField] private Text wastedTanksText;
    [SerializeField] private OptionNationPanel optionNationPanel;

    public void Init()
    {
        SetUI();
    }

    private void SetUI()
    {
        // Totals add the single-player and multiplayer counts; for example, 1200 + 300 shows as
        // 1,500.
        burstedTanksText.text = (CommonData.singleGameDestroyTank + CommonData.multiGameDestroyTank).ToString("n0");
        wastedTanksText.text = (CommonData.singleGameDeathCount + CommonData.multiGameDeathCount).ToString("n0");
        nameInputField.text = CommonData.UserName;
        nationImage.sprite = CommonFunction.GetCountrySprite(CommonData.UserCountry);
    }

    public void SetNation(Nations nation)
    {
        Debug.LogFormat("clicked nation:{0}", nation);
        CommonData.UserCountry = nation;
        SetUI();
        // The intro screen is refreshed too, so the new flag appears outside this panel as well.
        IntroManager.Instance.SetUI();
    }

    public void PressOptionNationHide()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        optionNationPanel.gameObject.SetActive(false);
    }

    public void OnChangeName()
    {
        // Copies the field text into shared data and refreshes the intro UI. This panel's own
        // field already holds the new name.
        CommonData.UserName = nameInputField.text;
        IntroManager.Instance.SetUI();
    }

    public void PressOptionNation()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        optionNationPanel.gameObject.SetActive(true);
        // Init runs on every open but builds rows only the first time.
        optionNationPanel.Init();
    }

    public void ClosePanel()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        gameObject.SetActive(false);
    }
}
