/*
 * Saves a screenshot named after a stored counter, then increments the counter for the next
 * capture.
 */
using UnityEngine;

public class screenshot : MonoBehaviour
{
    [ContextMenu("v_screenshot")]
    public void v_screenshot()
    {
        ScreenCapture.CaptureScreenshot(PlayerPrefs.GetInt("scr").ToString() + ".png");

        PlayerPrefs.SetInt("scr", PlayerPrefs.GetInt("scr") + 1);
    }
}
