/*
 * Plain serializable classes that JsonUtility fills from a JSON config. SceneOptions reads only
 * sceneType, and each game's options class reads its own fields. Fields missing from the JSON keep
 * their C# defaults: false, 0 or null.
 */
using System;
using UnityEngine;

/// <summary>
/// The options the host app launches a scene with, stored as JSON in PlayerPrefs "config".
/// </summary>
[Serializable]
public class SceneOptions
{
    public string sceneType;
}

[Serializable]
public class SafeGameOptions
{
    public bool isAR;
    public bool isSoundEnabled;
    public bool isScanUIVisible;
    public float timer;
    public int lives;
    public bool isDialResetPenalized;
    public bool isWrongWirePenalized;
    public bool isWireRandom;
    public string wireColor;
    public bool isDialRandom;
    public int dialNumbers;
    public Snatch.Combo[] dialCombination;

    public static SafeGameOptions CreateFromJSON(string json)
    {
        return JsonUtility.FromJson<SafeGameOptions>(json);
    }
}

[Serializable]
public class DroneGameOptions
{
    public bool isAR;
    public bool isSoundEnabled;

    public static DroneGameOptions CreateFromJSON(string json)
    {
        return JsonUtility.FromJson<DroneGameOptions>(json);
    }
}

[Serializable]
public class CalroraGameOptions
{
    public bool isAR;
    public bool isSoundEnabled;

    public static CalroraGameOptions CreateFromJSON(string json)
    {
        return JsonUtility.FromJson<CalroraGameOptions>(json);
    }
}
