/*
 * A coroutine started in Start checks once per second and keeps the screen in landscape. A
 * portrait screen moves to the landscape side the device is held in, or LandscapeLeft if neither;
 * a landscape screen follows the physical side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrientationManager : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(CheckOrientation());
    }

    private void CheckAndSetOrientation()
    {
        if (Screen.orientation == ScreenOrientation.Portrait ||
            Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            Screen.orientation = ScreenOrientation.Portrait;

            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft ||
                Input.deviceOrientation == DeviceOrientation.LandscapeRight)
            {
                //一時的に物理的に横向きにした場合
                SetScreenOrientation(Input.deviceOrientation);
            }
            else
            {
                //物理的に横向きにしてない場合
                SetScreenOrientation(DeviceOrientation.LandscapeLeft);
            }
        }
        else
        {
            //横向きの時は、物理的な向きを採用する
            SetScreenOrientation(Input.deviceOrientation);
        }
    }

    /// <summary>
    /// Only the two landscape values change Screen.orientation; FaceUp, portrait or unknown
    /// readings leave the current side as is.
    /// </summary>
    private void SetScreenOrientation(DeviceOrientation dir)
    {
        if (dir == DeviceOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else if (dir == DeviceOrientation.LandscapeRight)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
    }

    private IEnumerator CheckOrientation()
    {
        while (true)
        {
            CheckAndSetOrientation();
            // WaitForSeconds uses scaled time, so a zero Time.timeScale pauses checks; the loop
            // runs until the GameObject is deactivated or destroyed.
            yield return new WaitForSeconds(1);
        }
    }
}
