/*
 * Lets the Unity player on Android report back to the activity that launched it. Each physics step
 * polls Escape, which is the Android back button, and quits the app. When the app pauses, the
 * launching intent's "config" extra is read, a "message" extra is added, and that intent is
 * returned through setResult. SetResultMessage writes scene results as JSON into a "jsonResult"
 * extra on the same intent, so both are carried back to the launcher.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidUtils : MonoBehaviour
{
    /// <summary>
    /// Same value as Android's Activity.RESULT_OK, so the launcher sees a successful finish.
    /// </summary>
    private const int ANDROID_OK = -1;

    private void FixedUpdate()
    {
        SupportBackButton();
    }

    private void SupportBackButton()
    {
        if ((Application.platform == RuntimePlatform.Android) &&
            Input.GetKey(KeyCode.Escape))
        {
            QuitApp();
        }
    }

    public static void QuitApp()
    {
        Application.Quit();
    }

    void OnApplicationPause()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            SetIntentResult();
        }
    }

    /// <summary>
    /// Returns null off Android, and getStringExtra also yields null when the key is absent.
    /// </summary>
    public static string ParseIntentExtra(string extraKey)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent");
                string extra = intent.Call<string>("getStringExtra", extraKey);
                return extra;
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike the other helpers it does no platform check, so call it only on Android.
    /// </summary>
    public static AndroidJavaObject GetCurrentActivity()
    {
        AndroidJavaObject activity;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        return activity;
    }

    /// <summary>
    /// The intent returned by putExtra is discarded. The extra is stored on the activity's own
    /// intent, which SetIntentResult later hands to setResult. Off Android this does nothing.
    /// </summary>
    public static void SetIntentExtra(string extraKey, string extraValue)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent");
                intent.Call<AndroidJavaObject>("putExtra", extraKey, extraValue);
            }
        }

    }

    /// <summary>
    /// Example: sceneName "calrora", outcome "3" and result "win" give a CalroraJSONMessage with
    /// result "win", sceneType "calrora" and outcome 3.
    /// </summary>
    public static void SetResultMessage(bool success, Dictionary<string, string> args)
    {
        JSONMessage resultMessage = new JSONMessage();

        // Scene names with no case keep the base JSONMessage. args must hold "sceneName" and
        // "outcome", and "result" for calrora, or indexing throws.
        switch (args["sceneName"])
        {
            case "drones":
                resultMessage = new DronesJSONMessage();
                break;
            case "safe":
                resultMessage = new SafeJSONMessage();
                break;
            case "calrora":
                var calroraResultMessage = new CalroraJSONMessage
                {
                    result = args["result"],
                };
                resultMessage = calroraResultMessage;
                break;
            case "rp1arcade":
                resultMessage = new RPOJSONMessage();
                break;
        }
        resultMessage.sceneType = args["sceneName"];
        // int.Parse throws on a non-numeric outcome, before anything is written to the intent.
        resultMessage.outcome = int.Parse(args["outcome"]);
        resultMessage.success = success;

        // ToJson serializes the object's runtime type, so subclass fields such as result are
        // included.
        string jsonMessage = JsonUtility.ToJson(resultMessage);
        Debug.Log("Sending message from Unity: " + jsonMessage);

        // Return a string in the intent  
        SetIntentExtra("jsonResult", jsonMessage);
    }

    private static void SetIntentResult()
    {
        // The launcher is expected to pass SceneOptions JSON under "config". Its sceneType is
        // echoed in the message.
        string config = AndroidUtils.ParseIntentExtra("config");
        SceneOptions options = JsonUtility.FromJson<SceneOptions>(config);

        AndroidUtils.SetIntentExtra("message", $"Launched and exited {options.sceneType} experience.");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent");
            // Passes back the activity's own intent, including any jsonResult extra set earlier.
            currentActivity.Call("setResult", ANDROID_OK, intent);
        }
    }
}
