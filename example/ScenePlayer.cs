/*
 * Start resets the engine, gesture and AR hosts, registers the scenes and sets the platform and
 * config. It then loads the scene and steps one frame. Each Do call splits its line into words and
 * dispatches on the first word. It turns the action into touch arrays on EngineHost plus the
 * matching EasyTouch events, and EngineHost.Step advances the frames between them. Every action
 * runs inside Guard, so a failure is printed and play goes on. CheckQuit then notices an engine
 * quit and prints the result once. Output keeps printed lines and engine log lines together, in
 * the order they arrived.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR.iOS;

namespace Example
{
    /// <summary>
    /// Plays a scene as the phone would: launches it with the host app's config, turns typed action
    /// lines into frames, touches and gestures, and prints what happens, ending with the activity
    /// result once the scene quits.
    /// </summary>
    public class ScenePlayer
    {
        /// <summary>
        /// The player most recently started. EngineHost's events are static, so Start unhooks this
        /// player's handlers before hooking up the new one.
        /// </summary>
        static ScenePlayer current;

        /// <summary>
        /// Engine log lines go only into Output, while printed lines go both here and to the
        /// console.
        /// </summary>
        public List<string> Output { get; } = new List<string>();
        /// <summary>
        /// Set once, by CheckQuit, and never cleared; Program stops reading input when it is set.
        /// </summary>
        public bool Quit { get; private set; }

        ScenePlayer() { }

        public static ScenePlayer Start(string scene, string configJson)
        {
            // Without this, a previous player would keep collecting log lines and printing
            // scene-loaded lines next to the new one.
            if (current != null)
            {
                EngineHost.Logged -= current.OnLogged;
                EngineHost.SceneLoaded -= current.OnSceneLoaded;
            }
            EngineHost.Reset();
            EasyTouch.HostReset();
            UnityARSessionNativeInterface.HostReset();
            Scenes.RegisterAll();
            EngineHost.Platform = RuntimePlatform.Android;
            // The config is set before LoadScene, so the scene's code can read it both as the
            // Android launch extra "config" and from PlayerPrefs.
            EngineHost.LaunchExtras["config"] = configJson;
            PlayerPrefs.SetString("config", configJson);

            var player = current = new ScenePlayer();
            EngineHost.Logged += player.OnLogged;
            EngineHost.SceneLoaded += player.OnSceneLoaded;
            // If the scene fails to load, the exception is printed and Start still returns a
            // player.
            player.Guard(() => EngineHost.LoadScene(scene));
            // The phone shows the scene from its first frame, after the scene's Start calls have run.
            player.Guard(EngineHost.Step);
            // A scene may quit during its first frame; if it does, its result is printed before
            // any action runs.
            player.CheckQuit();
            return player;
        }

        /// <summary>Plays one action line; README lists the actions.</summary>
        public void Do(string action)
        {
            Print("> " + action);
            // After a quit, each action is still echoed but does nothing.
            if (Quit) { Print("the scene has quit"); return; }
            // A null separator splits on any run of whitespace, so "tap  Big   Door" gives ["tap",
            // "Big", "Door"]. Named rejoins the name with single spaces.
            string[] a = action.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return;
            // A missing word or a bad number throws inside Act. For example, "touch 10" prints
            // "IndexOutOfRangeException: ..." and the program goes on.
            Guard(() => Act(a));
            CheckQuit();
        }

        void Act(string[] a)
        {
            switch (a[0])
            {
                case "wait": EngineHost.Run(F(a[1])); break;
                case "plane": UnityARSessionNativeInterface.HostAddPlane(F(a[1])); break;
                case "touch": Touch(new Vector2(F(a[1]), F(a[2]))); break;
                // Only the camera turns; no frame is stepped.
                case "look": Camera.main.transform.LookAt(new Vector3(F(a[1]), F(a[2]), F(a[3]))); break;
                case "tap": Touch(ScreenPoint(Named(a, 0))); break;
                case "swipe":
                    // "swipe Dial 0 100" has two trailing numbers, so n = 2: the name is "Dial",
                    // the delta is (0, 100) and one finger is used. "swipe Dial 0 100 2" has
                    // three, so n = 3: the same delta with 2 fingers.
                    int n = Numbers(a) > 2 ? 3 : 2;
                    Swipe(ScreenPoint(Named(a, n)), new Vector2(F(a[a.Length - n]), F(a[a.Length - n + 1])), n == 3 ? int.Parse(a[a.Length - 1]) : 1);
                    break;
                case "turn": Turn(ScreenPoint(Named(a, 1)), F(a[a.Length - 1])); break;
                case "twist": Twist(ScreenPoint(Named(a, 1)), F(a[a.Length - 1])); break;
                case "joypad": Joypad(new Vector2(F(a[1]), F(a[2]))); break;
                // Only the last number is the hold time. "press Start" holds for 0 seconds, and
                // "press Level 2 3" finds two numbers, names "Level 2" (because of Min 1) and
                // holds for 3 seconds.
                case "press": Press(Named(a, Math.Min(1, Numbers(a))), Numbers(a) > 0 ? F(a[a.Length - 1]) : 0); break;
                case "set": Set(Named(a, 1), F(a[a.Length - 1])); break;
                // The key name is matched case-insensitively, so "key space" gives KeyCode.Space.
                // An unknown name throws ArgumentException, which Guard prints.
                case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
                // Prints the result as it stands now, with a "paused: " prefix; Quit stays unset
                // and play can continue.
                case "pause": EngineHost.Pause(); PrintResult("paused: "); break;
                case "show": Show(Named(a, 0)); break;
                default: Print("unknown action: " + a[0]); break;
            }
        }

        // A finger touches the screen for one frame and lifts.
        void Touch(Vector2 p)
        {
            // Two frames in all: the Began touch and touch-start share the first frame, while tap,
            // touch-up and the Ended touch share the second.
            SetTouches(TouchPhase.Began, p);
            EasyTouch.HostTouchStart(p);
            EngineHost.Step();
            EasyTouch.HostSimpleTap(p);
            EasyTouch.HostTouchUp(p);
            SetTouches(TouchPhase.Ended, p);
            EngineHost.Step();
            // Cleared after the Ended frame, so later frames see no finger on the screen.
            EngineHost.Touches = new Touch[0];
        }

        // From start by delta over ten frames, with the fingers down while it lasts.
        void Swipe(Vector2 start, Vector2 delta, int fingers)
        {
            const int frames = 10;
            Vector2 pos = start;
            // Every finger is on the screen, but the EasyTouch events get only the first finger's
            // position, together with the finger count.
            SetTouches(TouchPhase.Began, Fingers(start, fingers));
            EasyTouch.HostTouchStart(start);
            EasyTouch.HostSwipeStart(start, fingers);
            EngineHost.Step();
            for (int i = 1; i <= frames; i++)
            {
                // For a delta of (0, 100), frame 1 is at start + (0, 10) and frame 10 at start +
                // (0, 100). Each HostSwipe gets the 10 px step as its delta, and the gesture
                // measures the swipe from start. The Began frame, ten moves and the Ended frame
                // make twelve frames.
                Vector2 next = start + delta * (i / (float)frames);
                SetTouches(TouchPhase.Moved, Fingers(next, fingers));
                EasyTouch.HostSwipe(start, next, next - pos, fingers);
                pos = next;
                EngineHost.Step();
            }
            EasyTouch.HostSwipeEnd(start, pos, fingers);
            EasyTouch.HostTouchUp(pos);
            SetTouches(TouchPhase.Ended, Fingers(pos, fingers));
            EngineHost.Step();
            EngineHost.Touches = new Touch[0];
        }

        // One finger circles centre at 30 px, from its right, counter-clockwise for positive degrees.
        void Turn(Vector2 centre, float degrees)
        {
            // Each step is at most 4 degrees. A turn of 90 degrees takes ceil(22.5) = 23 steps of
            // about 3.9 degrees, and 0 degrees still takes one step, which does not move.
            int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(degrees) / 4));
            Vector2 start = centre + Around(0);
            Vector2 pos = start;
            SetTouches(TouchPhase.Began, start);
            EasyTouch.HostTouchStart(start);
            EasyTouch.HostSwipeStart(start);
            EngineHost.Step();
            for (int i = 1; i <= steps; i++)
            {
                Vector2 next = centre + Around(degrees * i / steps);
                SetTouches(TouchPhase.Moved, next);
                // The delta is the chord between successive points on the circle, so each delta is
                // only a few pixels long.
                EasyTouch.HostSwipe(start, next, next - pos);
                pos = next;
                EngineHost.Step();
            }
            EasyTouch.HostSwipeEnd(start, pos);
            EasyTouch.HostTouchUp(pos);
            SetTouches(TouchPhase.Ended, pos);
            EngineHost.Step();
            EngineHost.Touches = new Touch[0];
        }

        // Two fingers on either side of centre turn around it, at most 4 degrees a frame.
        void Twist(Vector2 centre, float degrees)
        {
            int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(degrees) / 4));
            float step = degrees / steps;
            // The fingers start 60 px apart, at centre ± (30, 0). A twist raises no touch-start or
            // swipe events, only the touch arrays and the twist events.
            SetTouches(TouchPhase.Began, centre - Around(0), centre + Around(0));
            EngineHost.Step();
            for (int i = 1; i <= steps; i++)
            {
                Vector2 r = Around(step * i);
                SetTouches(TouchPhase.Moved, centre - r, centre + r);
                // Each frame reports that frame's angle, not the running total: 10 degrees gives 3
                // frames of 3.33 degrees.
                EasyTouch.HostTwist(centre, step);
                EngineHost.Step();
            }
            EasyTouch.HostTwistEnd(centre);
            // The lift point equals the last frame's r, since step * steps is degrees.
            Vector2 end = Around(degrees);
            SetTouches(TouchPhase.Ended, centre - end, centre + end);
            EngineHost.Step();
            EngineHost.Touches = new Touch[0];
        }

        /// <summary>
        /// Angles grow counter-clockwise from +x, with y up on the screen: Around(0) = (30, 0) and
        /// Around(90) = (0, 30).
        /// </summary>
        static Vector2 Around(float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector2((float)(30 * Math.Cos(r)), (float)(30 * Math.Sin(r)));
        }

        static Vector2[] Fingers(Vector2 p, int count)
        {
            // Extra fingers sit 40 px apart to the right: Fingers((100, 200), 3) gives (100, 200),
            // (140, 200) and (180, 200).
            return Enumerable.Range(0, count).Select(i => p + new Vector2(40 * i, 0)).ToArray();
        }

        static void SetTouches(TouchPhase phase, params Vector2[] points)
        {
            // Each call replaces the whole touch array, and every touch in it has the same phase.
            EngineHost.Touches = points.Select(p => new Touch { position = p, phase = phase }).ToArray();
        }

        void Joypad(Vector2 v)
        {
            // The joypad belongs to the safe's ScreenUIController, or calrora's PlinthUIController.
            var safeUI = EngineHost.FindComponent<ScreenUIController>();
            var plinthUI = EngineHost.FindComponent<PlinthUIController>();
            // The vector (0, 0) means the joypad was released, so "joypad 0 0" ends the move
            // instead of sending a zero move.
            bool end = v == Vector2.zero;
            // The safe's controller is checked first, so if both exist only it gets the input. One
            // frame is stepped after either one.
            if (safeUI != null) { if (end) safeUI.OnJoypadMoveEnd(); else safeUI.OnJoypadMove(v); }
            else if (plinthUI != null) { if (end) plinthUI.OnJoypadMoveEnd(); else plinthUI.OnJoypadMove(v); }
            else { Print("no joypad in this scene"); return; }
            EngineHost.Step();
        }

        // The finger goes down on the button, stays `hold` seconds and lifts, which clicks it.
        void Press(GameObject go, float hold)
        {
            var button = go.GetComponent<Button>();
            if (button == null) Print(go.name + " is not a button");
            else if (!go.activeInHierarchy) Print(go.name + " is not shown");
            else
            {
                // PointerDown entries run first, then the hold, then PointerUp entries, and the
                // click comes last. With a hold of 0, no frame passes between down and up.
                Pointer(go, EventTriggerType.PointerDown);
                if (hold > 0) EngineHost.Run(hold);
                Pointer(go, EventTriggerType.PointerUp);
                button.onClick.Invoke();
                EngineHost.Step();
            }
        }

        // Runs the entries of the object's EventTrigger for the event, if it has one.
        static void Pointer(GameObject go, EventTriggerType id)
        {
            var trigger = go.GetComponent<EventTrigger>();
            if (trigger == null) return;
            foreach (var entry in trigger.triggers)
                if (entry.eventID == id) entry.callback.Invoke(new BaseEventData(EventSystem.current));
        }

        // A slider dragged to the value, or a toggle turned on (non-zero) or off.
        void Set(GameObject go, float value)
        {
            var slider = go.GetComponent<Slider>();
            var toggle = go.GetComponent<Toggle>();
            if (slider == null && toggle == null) { Print(go.name + " is neither a slider nor a toggle"); return; }
            // If an object has both components, only the slider is set. On a toggle, 0.5 counts as
            // on.
            if (slider != null) slider.value = value;
            else toggle.isOn = value != 0;
            EngineHost.Step();
        }

        void Key(KeyCode key)
        {
            EngineHost.HeldKeys.Add(key);
            EngineHost.Step(); EngineHost.Step(); // held two frames, so a fixed step (0.02 s) sees it
            EngineHost.HeldKeys.Remove(key);
        }

        void Show(GameObject go)
        {
            var t = go.transform;
            var parts = new List<string>
            {
                go.name + ":",
                "active " + go.activeInHierarchy + (go.activeSelf != go.activeInHierarchy ? " (self " + go.activeSelf + ")" : ""),
                "position " + V(t.position),
                "euler " + V(t.eulerAngles),
            };
            var animator = go.GetComponent<Animator>();
            if (animator != null)
                parts.Add("animator {" + string.Join(", ", animator.bools.Select(b => b.Key + "=" + b.Value)) + "}");
            var text = go.GetComponent<TMP_Text>();
            if (text != null)
                parts.Add("text \"" + text.text + "\"" + (text.enabled ? "" : " (disabled)")
                    + (text.maxVisibleCharacters < (text.text ?? "").Length ? " (" + text.maxVisibleCharacters + " shown)" : ""));
            var audio = go.GetComponent<AudioSource>();
            if (audio != null)
                parts.Add("audio " + (audio.isPlaying ? "playing " : "stopped ") + (audio.clip != null ? audio.clip.name : "(no clip)")
                    + (AudioListener.pause ? " (listener paused)" : ""));
            var renderer = go.GetComponent<Renderer>();
            if (renderer != null) parts.Add("renderer " + (renderer.enabled ? "on " : "off ") + renderer.material.name);
            var light = go.GetComponent<Light>();
            if (light != null) parts.Add("light " + C(light.color) + " x" + R(light.intensity));
            var image = go.GetComponent<Image>();
            if (image != null) parts.Add("image " + C(image.color));
            var group = go.GetComponent<CanvasGroup>();
            if (group != null) parts.Add("alpha " + R(group.alpha));
            var scanlines = go.GetComponent<ImageEffectScanlines>();
            if (scanlines != null) parts.Add("scanlines " + R(scanlines.scanLinesStrength) + (scanlines.enabled ? "" : " (off)"));
            var camera = go.GetComponent<Camera>();
            if (camera != null) parts.Add("viewport (" + R(camera.rect.x) + ", " + R(camera.rect.y) + ", " + R(camera.rect.width) + ", " + R(camera.rect.height) + ")");
            Print(string.Join(" ", parts));
        }

        static string V(Vector3 v)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", R(v.x), R(v.y), R(v.z));
        }

        static string C(Color c)
        {
            return "rgba(" + R(c.r) + ", " + R(c.g) + ", " + R(c.b) + ", " + R(c.a) + ")";
        }

        // Two decimals, and no "-0".
        static string R(float f)
        {
            // The float widens to double before rounding. Adding 0.0 turns a negative zero into
            // positive zero, so -0.001 rounds to -0 and then prints "0". The invariant culture
            // always gives a decimal point.
            return (Math.Round(f, 2) + 0.0).ToString(CultureInfo.InvariantCulture);
        }

        // The object's screen point: its rectangle's centre for UI, else where the camera sees it.
        static Vector2 ScreenPoint(GameObject go)
        {
            var rect = go.transform as RectTransform;
            // A UI object whose screen rectangle has no width falls back to the camera projection,
            // and the depth of the projected point is dropped.
            if (rect != null && rect.screenRect.width > 0) return rect.screenRect.center;
            Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
            return new Vector2(p.x, p.y);
        }

        // The object named by the words after the action and before its last `numbers` words.
        static GameObject Named(string[] a, int numbers)
        {
            // Named(["tap", "Big", "Red", "Door"], 0) gives "Big Red Door", and Named(["turn",
            // "Dial", "90"], 1) gives "Dial".
            string name = string.Join(" ", a.Skip(1).Take(a.Length - 1 - numbers));
            var go = EngineHost.Find(name);
            // Guard prints this one as its bare message, without a type name.
            if (go == null) throw new NoSuchObject("no object named " + name);
            return go;
        }

        // How many of the last words (at most 3) are numbers.
        static int Numbers(string[] a)
        {
            int n = 0;
            while (n < 3 && n < a.Length - 2 && float.TryParse(a[a.Length - 1 - n], NumberStyles.Float, CultureInfo.InvariantCulture, out _)) n++;
            return n;
        }

        class NoSuchObject : Exception { public NoSuchObject(string message) : base(message) { } }

        /// <summary>
        /// The invariant culture reads "1.5" the same on every machine, while "1,5" throws a
        /// FormatException.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        // What a thrown exception would do in Unity: it is logged and the game goes on.
        void Guard(Action act)
        {
            // NoSuchObject must be caught before Exception, or its message would come out with the
            // type name in front.
            try { act(); }
            catch (NoSuchObject e) { Print(e.Message); }
            catch (Exception e) { Print(e.GetType().Name + ": " + e.Message); }
        }

        void CheckQuit()
        {
            // Returns early after the first quit, so the result is printed only once.
            if (Quit || !EngineHost.HasQuit) return;
            Quit = true;
            PrintResult("");
        }

        // The activity's result as the host app would read it now.
        void PrintResult(string prefix)
        {
            // ResultCode is nullable, and "(none)" means no result code has been set. Each result
            // extra follows on its own line.
            Print(prefix + "result code " + (EngineHost.ResultCode?.ToString() ?? "(none)"));
            foreach (var extra in EngineHost.ResultExtras)
                Print(prefix + "extra " + extra.Key + " = " + extra.Value);
        }

        /// <summary>
        /// Log lines are stored but not written to the console.
        /// </summary>
        void OnLogged(string line) { Output.Add(line); }

        void OnSceneLoaded(string name) { Print("scene " + name + " loaded"); }

        void Print(string line)
        {
            Output.Add(line);
            Console.WriteLine(line);
        }
    }
}
