/*
 * Loading overlay for scene changes. Init resets the slider, shows the overlay and starts an async
 * scene load. A coroutine then copies load progress into the slider and percentage text every
 * frame until the load reports done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
///     Scene 전환시 사용되는 로딩바
/// </summary>
public class LoadingBarPanel : MonoBehaviour
{
    public GameObject targetObject;
    public Slider loadingSlider;
    public Text lodingText;
    private readonly float loadingMin = 0.2f;

    private void Awake()
    {
        targetObject.SetActive(false);
    }

    public void Init(SceneName sceneName)
    {
        loadingSlider.value = 0;
        targetObject.SetActive(true);
        StartCoroutine(LoadingScene(sceneName.ToString()));
    }

    private IEnumerator LoadingScene(string sceneName)
    {
        var async = SceneManager.LoadSceneAsync(sceneName);

        while (!async.isDone)
        {
            var progress = async.progress;
            // Progress is floored at 0.2, so the bar opens at 20%; a raw value of 0.05 shows as 20
            // %.
            if (progress < loadingMin) progress = loadingMin;
            lodingText.text = string.Format("{0} %", (progress * 100).ToString("n0"));
            loadingSlider.value = progress;
            // Yielding a non-null value waits one frame before progress is polled again.
            yield return true;
        }

        targetObject.SetActive(false);
    }
}
