/*
 * Nation picker grid that builds one row per Nations value the first time it opens and hides
 * itself when Back is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionNationPanel : MonoBehaviour
{
    [SerializeField] private GameObject optionNationRowPrefab;
    [SerializeField] private GridLayoutGroup gridLayoutGroup;

    public void Init()
    {
        var count = gridLayoutGroup.transform.childCount;
        // Rows are created only when the grid is empty, so reopening the picker reuses the
        // existing rows instead of adding duplicates.
        if (count == 0) foreach (Nations nation in System.Enum.GetValues(typeof(Nations)))
            {
                var tempObject = Instantiate(optionNationRowPrefab, gridLayoutGroup.transform);
                tempObject.GetComponent<OptionCountryRow>().Init(nation);
            }

        SetCurrentNationPosition();
    }

    private void SetCurrentNationPosition()
    {
    }

    public void PressBack()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        gameObject.SetActive(false);
    }
}
