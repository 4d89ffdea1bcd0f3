/*
 * Turns a result dictionary into a JSON string. SendMessageToIOS picks a message class from the
 * "sceneName" entry and copies the scene name, the parsed outcome and the success flag into it. It
 * then serializes the message with JsonUtility. The classes at the end share the JSONMessage base,
 * and only CalroraJSONMessage adds a result field. messageFromIOS writes an incoming string to the
 * Unity log.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UnityIOSBridge : MonoBehaviour
{


    public UnityIOSBridge()
    {
    }

    #region To iOS
    /// <summary>
    /// args needs "sceneName" and "outcome", and "calrora" also needs "result". A missing key
    /// throws KeyNotFoundException, and a non-integer outcome makes int.Parse throw
    /// FormatException.
    /// </summary>
    public static void SendMessageToIOS(bool success,Dictionary<string,string> args) {
        // Scene names not listed fall to the default case, which uses the base JSONMessage.
        switch (args["sceneName"])
        {
            case ("drones"):
                DronesJSONMessage dMessage = new DronesJSONMessage();
                
                dMessage.sceneType = args["sceneName"];
                // For example, the "-1" from OnCancelScene parses to -1, and the success paths'
                // "1" parses to 1.
                dMessage.outcome = int.Parse(args["outcome"]);
                dMessage.success = success;
                string dMessageString = JsonUtility.ToJson(dMessage);
                break;

            case ("safe"):
                SafeJSONMessage sMessage = new SafeJSONMessage();

                sMessage.sceneType = args["sceneName"];
                sMessage.outcome = int.Parse(args["outcome"]);
                sMessage.success = success;
                string sMessageString = JsonUtility.ToJson(sMessage);
                break;

            // Only the calrora message carries the love/hate result text.
            case ("calrora"):
                CalroraJSONMessage mMessage = new CalroraJSONMessage();

                mMessage.result = args["result"];
                mMessage.sceneType = args["sceneName"];
                mMessage.outcome = int.Parse(args["outcome"]);
                mMessage.success = success;
                // Base class fields come first, then result. For example:
                // {"sceneType":"calrora","success":true,"outcome":1,"result":"love"}.
                string mMessageString = JsonUtility.ToJson(mMessage);
                break;

            case ("rp1arcade"):
                RPOJSONMessage rMessage = new RPOJSONMessage();

                rMessage.sceneType = args["sceneName"];
                rMessage.outcome = int.Parse(args["outcome"]);
                rMessage.success = success;
                string rMessageString = JsonUtility.ToJson(rMessage);
                break;


            default:
                JSONMessage oMessage = new JSONMessage();

                oMessage.sceneType = args["sceneName"];
                oMessage.outcome = int.Parse(args["outcome"]);
                oMessage.success = success;
                string oMessageString = JsonUtility.ToJson(oMessage);
                break;
        }

    }
    #endregion //To iOS


    #region From iOS
    /// <summary>
    /// Takes a string and only writes it to the Unity console.
    /// </summary>
    private static void messageFromIOS(string message)
    {
        Debug.Log(message);
    }
    #endregion // From iOS
}


#region Message Structures

/// <summary>
/// JsonUtility needs [Serializable] and public fields to include these fields in every message
/// type.
/// </summary>
[Serializable]
public class JSONMessage
{
    public string sceneType;
    public bool success;
    public int outcome;
}


[Serializable]
public class SafeJSONMessage : JSONMessage
{ }


[Serializable]
public class DronesJSONMessage : JSONMessage
{ }

[Serializable]
public class CalroraJSONMessage : JSONMessage
{
    /// <summary>
    /// Holds "love" or "hate" as set by PlinthSceneManager.
    /// </summary>
    public string result;
}



[Serializable]
public class RPOJSONMessage : JSONMessage
{ }

#endregion //Message Structures
