/*
 * Sends HTTP GET and POST requests through Unity's WWW class and passes a parsed JSON reply to the
 * caller's callback. One shared component is found in the scene or created on a new GameObject.
 * Each request runs as a coroutine that polls until it finishes or about ten seconds pass. On
 * timeout or error the callback gets null; otherwise the reply reaches it only when its code field
 * equals 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WWWController : MonoBehaviour {

    private static WWWController instance;
    private string RESULT_CODE_NAME = "code";

    /// <summary>
    /// Looks first for an existing component in the scene and only then creates a new GameObject,
    /// so repeated access reuses one instance.
    /// </summary>
    public static WWWController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<WWWController>();
            }
            if (instance == null)
            {
                GameObject obj = new GameObject();
                instance = obj.AddComponent<WWWController>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Null data sends an empty form; pairs are added in the dictionary's enumeration order.
    /// </summary>
    public void SendPost(string actionUrl, IDictionary<string, string> data, Action<JSONObject> callBackAction = null) {
        var form = new WWWForm();
        if (data != null)
        {
            foreach (KeyValuePair<string, string> pair in data)
                form.AddField(pair.Key, pair.Value);
        }
        // The request starts here when the WWW is constructed; the coroutine only waits for it.
        var vWWW = new WWW(actionUrl, form.data);
        StartCoroutine(WaitForRequest(vWWW, callBackAction));
    }

    public void SendGet(string actionUrl, Action<JSONObject> callBackAction = null) {
        var vWWW = new WWW(actionUrl);
        StartCoroutine(WaitForRequest(vWWW, callBackAction));
    }

    private IEnumerator WaitForRequest(WWW www, Action<JSONObject> callBack)
    {
        float timer = 0.0f;
        bool failed = false;
        while (!www.isDone)
        {
            // Unscaled time, so this ten-second limit runs out even while Time.timeScale is zero.
            if (timer > 10.0f)
            {
                failed = true;
                break;
            }
            timer += Time.unscaledDeltaTime;
            yield return null;
        }

        if (failed || !string.IsNullOrEmpty(www.error))
        {
            Debug.LogFormat("[WWW] error\n{0}\n{1}", www.url, www.error);
            if (callBack != null)
                callBack(null);
        }
        else
        {
            Debug.LogFormat("[WWW] {0}\n{1}", www.url, www.text);
            JSONObject tResult = CheckWWWResult(www.text);
            if (callBack != null)
                callBack(tResult);
        }
        www.Dispose();
    }

    private JSONObject CheckWWWResult(string txt)
    {
        try
        {
            var vResult = new JSONObject(txt, -2, false, false);
            // Any exception while parsing or reading this field is logged and yields null, as does
            // any code other than 1, such as 0 or 2.
            int vCode = (int)vResult[RESULT_CODE_NAME].n;
            if (vCode == 1)
            {
                return vResult;
            }
        }
        catch (Exception e)
        {
            Debug.LogErrorFormat("[WWW] checkWWWResult exception:{0}", e.ToString());
        }
        return null;
    }
}
