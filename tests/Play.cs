using System;
using System.IO;
using System.Text.Json.Nodes;
using Example;
using Messenger;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The engine's state is static (SystemMessenger, PlayerPrefs, EasyTouch), as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts a scene with a sample config from example/ (plus overrides) and reads its state.</summary>
    static class Play
    {
        public static ScenePlayer P;

        // overrides: JSON with ' for ", e.g. "{'lives':1}"
        public static ScenePlayer Start(string scene, string sample, string overrides = "{}")
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "../../../../example/");
            var config = JsonNode.Parse(File.ReadAllText(dir + sample + ".json")).AsObject();
            foreach (var kv in JsonNode.Parse(overrides.Replace('\'', '"')).AsObject())
                config[kv.Key] = kv.Value?.DeepClone();
            return P = ScenePlayer.Start(scene, config.ToJsonString());
        }

        public static ScenePlayer Safe(string overrides = "{}") => Start("UnityARKitSceneSafeReworked", "safe-gyro", overrides);

        public static void Do(params string[] lines) { foreach (var l in lines) P.Do(l); }

        // The combination of safe-gyro.json (left 3, right 7, left 5), turned on the knob.
        public static readonly string[] Crack = { "wait 3.5", "turn knob -216", "wait 1.2", "turn knob 432", "wait 1.2", "turn knob -576" };
        public static readonly string[] Unscrew = { "wait 3.5", "tap screw1", "tap screw2", "tap screw3", "tap screw4", "wait 2" };

        public static string Result => EngineHost.ResultExtras.TryGetValue("jsonResult", out var r) ? r : null;
        public static GameObject Obj(string name) => EngineHost.Find(name);
        public static bool Bool(string name, string param) => Obj(name).GetComponent<Animator>().GetBool(param);
        public static string Text(string name) => Obj(name).GetComponent<TMP_Text>().text;
        public static bool Life(int i) => Bool("life" + i, "active");

        /// <summary>The dial light: off, red, green or on (unlocked).</summary>
        public static string Lamp()
        {
            var l = Obj("lamp").GetComponent<Light>();
            if (l.intensity == 0) return "off";
            if (l.color.r == 1 && l.color.g == 0) return "red";
            if (l.color.r == 0 && l.color.g == 1) return "green";
            return "on";
        }

        /// <summary>A number reaches the pin, as numberController reports it.</summary>
        public static void Num(int n) =>
            SystemMessenger.Send<INumberMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.OnCurrentlySelectedChanged(n));

        /// <summary>The dial stands at `from` (sent as during a knob reset, unchecked), then turns to `to`.</summary>
        public static void Dial(int from, int to)
        {
            SystemMessenger.Send<IKnobMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.OnCurrentlySelectedChanged(from, true));
            Num(to);
        }
    }
}
