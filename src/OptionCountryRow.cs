/*
 * One flag button in the nation picker. Init names the object after the nation and loads its
 * sprite; pressing the button finds the option panel, applies the nation and closes the picker.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionCountryRow : MonoBehaviour
{
    [SerializeField] private Image nationImage;
    private Nations nation = Nations.JP;

    public void Init(Nations nation)
    {
        this.nation = nation;
        this.name = nation.ToString();
        // The sprite path is built from the lowercased enum name, so JP loads Nations/jp from
        // Resources.
        var imageFile = string.Format("Nations/{0}", nation.ToString().ToLower());
        nationImage.sprite = Resources.Load<Sprite>(imageFile);
        GetComponent<RectTransform>().localScale = Vector3.one;
    }

    public void PressNation()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        var optionPanel = FindObjectOfType<OptionPanel>();
        optionPanel.SetNation(nation);
        optionPanel.PressOptionNationHide();
    }
}
