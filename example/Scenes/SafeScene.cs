// The scenes "UnityARKitSceneSafeReworked" (Build) and "AndroidSafe" (BuildAndroid), as their Unity scenes hold them.
// Names an action may use:
//   safe: knob, pin, lock, dialLight, handle, door, parcel, bolt, panel, screw1..screw4,
//     wireBlue, wireGreen, wireBrown, wireRed, wireYellow (intact; cut ones: wireBlueCut...), postit,
//     switch1..switch3, light1..light3, lever (AR only), rotateOverlay, rotateHint, SafeUI, PanelUI, swipeHint,
//     safe, rig, ObjectContainer
//   UI: Cancel, Skip, Walk (gyro), scanningLabel, instructionLabel, instructionLabel2, devicesActive, joypad,
//     loadingUI, lockPanel, knobHelp, panelHelp, wireHelp, finalHelp, LivesUI, life1..life5, GameOverUI, gameOverText
//   cameras: ARCamera, GyroCamera (safe); Main Camera, camPos0..camPos7 (AndroidSafe)
//   also: ring and its numbers "0".."N-1", leverArm, leverHint, screwHint1..4, focusSquare
// The dial: `turn knob -72` brings the next higher number to the pin (left), `turn knob 72` the next lower
// (right), with 10 numbers (the knob turns half the finger's angle).
using HedgehogTeam.EasyTouch;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.XR.iOS;
using B = Example.Build;

namespace Example
{
    /// <summary>
    /// Builds the safe scene in code in two versions: Build for AR or gyro play, and BuildAndroid
    /// for a fixed camera tour. Both call Safe first, which creates the whole safe under an
    /// ObjectContainer standing at Anchor and turned by Facing, then the screen UI, and returns a
    /// Parts record. Each version then links those parts to its own scene manager and handle
    /// listener. Safe also subscribes lambdas to EasyTouch's static events; each lambda checks that
    /// its component still exists before calling it. Small helpers build the repeated pieces with
    /// fixed settings.
    /// </summary>
    static class SafeScene
    {
        // Where the safe stands in gyro mode: 2 m ahead of the camera's end pose, its front turned to it.
        static readonly Vector3 Anchor = new Vector3(0, -0.2f, 2);
        /// <summary>
        /// The safe's front faces +z in its own frame, so this 180° turn about y points the front
        /// towards -z, where the cameras start (z = -2.5).
        /// </summary>
        static readonly Quaternion Facing = Quaternion.Euler(0, 180, 0);
        /// <summary>
        /// The same R places the pin on the dial and offsets each number in NumberPrefab, so the
        /// pin and the numbers stay on one circle if it changes.
        /// </summary>
        const float R = 0.16f; // radius of the number ring; the pin sits at its top

        // What the scene managers point at.
        class Parts
        {
            /// <summary>
            /// Safe fills container, handle and safe; ScreenUI, which Safe calls last, fills ui and
            /// scanning. All five are therefore set by the time Safe returns.
            /// </summary>
            public GameObject container, handle;
            public safeController safe;
            public TextMeshProUGUI scanning;
            public Transform ui;
        }

        /// <summary>
        /// The AR root and the gyro root both start inactive. SceneManager receives both roots,
        /// together with the anchor and the container, as GyroScene, ARScene, GyroContainerAnchor
        /// and ObjectContainer.
        /// </summary>
        public static void Build()
        {
            var manager = B.Obj("SceneManager");
            var ar = B.Obj("ARRoot", null, default, false);
            var arCam = Cam("ARCamera", ar.transform);
            var scan = arCam.AddComponent<ImageEffectScanlines>();

            var gyro = B.Obj("GyroRoot", null, default, false);
            var anchor = B.Obj("GyroContainerAnchor", gyro.transform, Anchor);
            anchor.transform.rotation = Facing;
            var gyroCam = Cam("GyroCamera", gyro.transform);
            var mover = gyroCam.AddComponent<CameraMover>();
            // camStart matches the Android camera pose (0, 0.6, -2.5). camEnd sits at the gyro
            // root's origin, so Anchor lies 2 m ahead of it and 0.2 m lower.
            mover.positions = new[] { B.Obj("camStart", gyro.transform, new Vector3(0, 0.6f, -2.5f)), B.Obj("camEnd", gyro.transform) };
            var walker = gyroCam.AddComponent<MovementController>();
            walker.speed = 0.01f;
            // The Walk button walks while it is held: pointer down starts, release stops.
            walker.walkButton = B.Obj("Walk", gyro.transform);
            walker.walkButtonComponent = walker.walkButton.AddComponent<Button>();
            // A Button's onClick fires only on release, so holding needs separate PointerDown and
            // PointerUp trigger entries: one calls startWalking, the other stopWalking.
            var down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            down.callback.AddListener(e => walker.startWalking());
            var up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
            up.callback.AddListener(e => walker.stopWalking());
            walker.walkButton.AddComponent<EventTrigger>().triggers.AddRange(new[] { down, up });

            var p = Safe();
            // It sits on the container it places, which it parks out of view until a touch meets a plane.
            var hit = p.container.AddComponent<CustomARHitComponent>();
            hit.m_HitTransform = p.container.transform;
            // The focus square is a child of the inactive AR root, so it is only active in the
            // hierarchy while that root is active.
            hit.focusSquare = B.Obj("focusSquare", ar.transform);
            hit.deadZones = new RectTransform[0];
            // The handle's QuickSwipe is added disabled in Safe, so this listener only fires after
            // something enables it. BuildAndroid sends the same event to handleController.OnSwipe
            // instead.
            p.handle.GetComponent<QuickSwipe>().onSwipeAction.AddListener(p.safe.OnHandleOpen);

            var sm = manager.AddComponent<SceneManager>();
            manager.AddComponent<AndroidUtils>();
            manager.AddComponent<AudioSource>();
            sm.GyroScene = gyro;
            sm.ARScene = ar;
            sm.ObjectContainer = p.container;
            sm.GyroContainerAnchor = anchor.transform;
            sm.instructions = p.scanning;
            sm.imageEffect = scan;
            sm.GameOverTune = Clip("gameOverTune");
            // Skip starts hidden; the manager keeps a reference to it as skipButton. Cancel is
            // created visible.
            sm.skipButton = UiButton("Skip", p.ui, sm.onNoARTapped, false);
            UiButton("Cancel", p.ui, sm.OnCancelScene);
        }

        /// <summary>
        /// There are no AR or gyro roots here: one camera, and the container stays where Safe put
        /// it at Anchor. The camera starts at the same pose as camStart in the gyro version.
        /// </summary>
        public static void BuildAndroid()
        {
            var manager = B.Obj("SceneManager");
            var cam = Cam("Main Camera", null);
            cam.transform.position = new Vector3(0, 0.6f, -2.5f);
            cam.AddComponent<ImageEffectScanlines>();
            var p = Safe();

            // The tour: the dial, then (lock open) the alarm panel, then (alarm defused) the door and parcel.
            Vector3 front = new Vector3(0, -0.1f, 2), alarm = new Vector3(0.3f, -0.05f, 1.7f), parcel = new Vector3(-0.1f, -0.5f, 2);
            // These are world positions for the eight tour poses; each is a small offset from the
            // origin, near the gyro camera's end pose.
            var at = new[] {
                new Vector3(0, 0, 0), new Vector3(0.3f, 0.1f, 0.1f), new Vector3(0.15f, 0, 0.1f), new Vector3(0.2f, 0.1f, 0.1f),
                new Vector3(0.1f, 0.1f, 0), new Vector3(0, 0.1f, 0), new Vector3(-0.1f, 0.05f, 0), new Vector3(-0.1f, 0, 0.1f) };
            // The count 8 must match the length of at; a shorter array throws in the loop.
            var positions = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                positions[i] = B.Obj("camPos" + i, null, at[i]);
                // Pose 2 looks at the alarm and pose 7 at the parcel; the other six look at the
                // safe's front. For example, camPos2 at (0.15, 0, 0.1) faces (0.3, -0.05, 1.7).
                positions[i].transform.LookAt(i == 2 ? alarm : i == 7 ? parcel : front);
            }
            cam.AddComponent<AndroidSafeCameraMover>().positions = positions;

            var sm = manager.AddComponent<AndroidSafeSceneManager>();
            manager.AddComponent<AndroidUtils>();
            manager.AddComponent<AudioSource>();
            sm.instructions = p.scanning;
            sm.skipButton = UiButton("Skip", p.ui, sm.OnSkip, false);
            UiButton("Cancel", p.ui, sm.OnCancelScene);
            // handleController exists only in this version; Build links the handle to
            // safeController.OnHandleOpen instead.
            var handle = p.handle.AddComponent<handleController>();
            p.handle.GetComponent<QuickSwipe>().onSwipeAction.AddListener(handle.OnSwipe);
        }

        // The safe (container, rig, body, door, dial, alarm, power unit, lever, hints) and the screen UI.
        // Positions are in the safe's frame: its front faces +z (towards the player).
        static Parts Safe()
        {
            // The Walk trigger and the screen buttons only get pointer events when an EventSystem
            // exists. Creating it here gives one to both versions.
            B.Obj("EventSystem").AddComponent<EventSystem>();
            var container = B.Obj("ObjectContainer", null, Anchor);
            container.transform.rotation = Facing;
            var rig = B.Obj("rig", container.transform);
            var body = B.Solid("safe", rig.transform, Vector3.zero, 0.1f);
            body.GetComponent<SphereCollider>().center = new Vector3(0, 0, -0.2f); // at the back: taps on the front pass it
            body.AddComponent<Animator>();
            body.AddComponent<AudioSource>();
            var safe = body.AddComponent<safeController>();
            safe.minHeight = -0.5f;
            safe.maxHeight = 0.5f;
            // Every part from here on is a child of the body. Its positions are therefore in the
            // safe's frame, and the parts move with the rig and the container.
            var s = body.transform;

            // Door (hinged at its left edge) carrying the dial and the handle.
            var door = B.Obj("door", s, new Vector3(-0.3f, 0, 0.25f));
            var dc = door.AddComponent<doorController>();
            dc.openingAngle = 100;
            dc.openingSpeed = 90;
            safe.door = door;

            // Dial: the ring of numbers turns with the knob; the pin stays at the ring's top.
            var dial = B.Obj("dial", door.transform, new Vector3(0.4f, 0.25f, 0.05f));
            var knob = B.Solid("knob", dial.transform, Vector3.zero, 0.08f);
            var kc = knob.AddComponent<KnobController>();
            B.Obj("ring", knob.transform).AddComponent<KnobNumbersController>().numberPrefab = NumberPrefab();
            // The pin is a child of the dial, not of the knob, so it keeps its place while the
            // ring turns. It is a trigger tagged "pin".
            B.Solid("pin", dial.transform, new Vector3(0, R, 0), 0.016f, true).tag = "pin";
            var dialLight = B.Obj("dialLight", dial.transform, new Vector3(0, -0.22f, 0));
            var lc = dialLight.AddComponent<LightController>();
            lc.light = B.Obj("lamp", dialLight.transform).AddComponent<Light>();
            lc.glass = Lamp("glass", dialLight.transform, Vector3.zero);
            lc.OnIntensity = 3;
            // kc.light takes the whole lamp object, while lc.light takes only its Light component.
            kc.light = dialLight;

            var lockGo = B.Obj("lock", dial.transform);
            lockGo.AddComponent<AudioSource>();
            var lk = lockGo.AddComponent<Snatch.LockController>();
            lk.acceptedClip = Clip("accepted");
            lk.unlockedClip = Clip("unlocked");
            lk.rotateLeftIndicator = B.Obj("rotateLeft", lockGo.transform);
            lk.rotateLeftInnerIndicator = B.Obj("rotateLeftInner", lockGo.transform);
            lk.rotateRightIndicator = B.Obj("rotateRight", lockGo.transform);
            lk.rotateRightInnerIndicator = B.Obj("rotateRightInner", lockGo.transform);
            var bolt = B.Obj("bolt", s);
            bolt.AddComponent<Animator>();
            var safeLock = bolt.AddComponent<SafeLockController>();
            // The bolt's SafeLockController receives both unlock events: DialUnlocked from the
            // dial's lock here, and AlarmUnlocked from alarmDefused below.
            lk.unlocked.AddListener(safeLock.DialUnlocked);

            var handle = B.Solid("handle", door.transform, new Vector3(0.4f, -0.05f, 0.05f), 0.05f);
            handle.AddComponent<Animator>();
            handle.AddComponent<QuickSwipe>().enabled = false;
            safe.handle = handle;
            // The swipe hint starts hidden 0.1 m in front of the handle: (0.1, -0.05, 0.4) against
            // (0.1, -0.05, 0.3).
            safe.swipeCanvas = B.Obj("swipeHint", s, new Vector3(0.1f, -0.05f, 0.4f), false);
            safe.spray = B.Obj("spray", s, Vector3.zero, false);

            var parcel = B.Solid("parcel", s, new Vector3(0.1f, -0.3f, 0), 0.08f);
            parcel.AddComponent<Animator>();
            parcel.AddComponent<safeParcelController>();

            // Alarm: five wires behind a screwed panel.
            var alarmGo = B.Obj("alarm", s, new Vector3(-0.3f, 0.15f, 0.27f));
            alarmGo.AddComponent<AudioSource>();
            var alarm = alarmGo.AddComponent<AlarmPanelController>();
            var a = alarmGo.transform;
            // Wire returns the intact wire, which has the collider, and gives out the cut one at
            // the same spot. So each Close field holds the tappable wire and each Open field holds
            // its cut version.
            alarm.BlueWireClose = Wire("Blue", 0, a, out alarm.BlueWireOpen);
            alarm.GreenWireClose = Wire("Green", 1, a, out alarm.GreenWireOpen);
            alarm.BrownWireClose = Wire("Brown", 2, a, out alarm.BrownWireOpen);
            alarm.RedWireClose = Wire("Red", 3, a, out alarm.RedWireOpen);
            alarm.YellowWireClose = Wire("Yellow", 4, a, out alarm.YellowWireOpen);
            alarm.redHints = new[] { "Cut the colour of fire" };
            alarm.blueHints = new[] { "Cut the colour of the sea" };
            alarm.yellowHints = new[] { "Cut the colour of the sun" };
            alarm.greenHints = new[] { "Cut the colour of grass" };
            alarm.brownHints = new[] { "Cut the colour of earth" };
            alarm.postit = Text("postit", a, "", new Vector3(0.2f, 0.2f, 0.05f));
            alarm.panel = B.Solid("panel", a, new Vector3(0, 0, 0.05f), 0.2f);
            // The panel's drag starts disabled, like the handle's swipe.
            alarm.panel.AddComponent<QuickDrag>().enabled = false;
            var vfx = B.Obj("wireCutVFX");
            vfx.AddComponent<DestroyAfterSeconds>().life = 1;
            EngineHost.Prefab(vfx);
            alarm.wireCutVFX = vfx;
            alarm.wrongWireSnipSound = Clip("wrongSnip");
            alarm.correctWireSnipSound = Clip("correctSnip");
            // alarmDefused has two listeners, the safe and the bolt. wrongWireCut goes only to the
            // safe.
            alarm.alarmDefused.AddListener(safe.OnAlarmDefused);
            alarm.alarmDefused.AddListener(safeLock.AlarmUnlocked);
            alarm.wrongWireCut.AddListener(safe.OnWrongWireCut);
            var wires = new[] { alarm.BlueWireClose, alarm.GreenWireClose, alarm.BrownWireClose, alarm.RedWireClose, alarm.YellowWireClose };
            // Taps on anything other than the five intact wires are ignored. The wires array is
            // captured once, here. The alarm check skips the call once the component is destroyed,
            // because the handler stays on the static event.
            EasyTouch.On_SimpleTap += g => { if (alarm && System.Array.IndexOf(wires, g.pickedObject) >= 0) alarm.OnCuttableCut(g.pickedObject); };

            for (int i = 0; i < 4; i++)
            {
                // The index gives the corners of the panel's square: i=0 → (-0.13, 0.17), 1 →
                // (0.13, 0.17), 2 → (-0.13, -0.17), 3 → (0.13, -0.17). At z 0.3 they sit 0.25 in
                // front of the panel.
                var at = new Vector3(i % 2 == 0 ? -0.13f : 0.13f, i < 2 ? 0.17f : -0.17f, 0.3f);
                var screw = B.Solid("screw" + (i + 1), a, at, 0.025f);
                screw.AddComponent<AudioSource>();
                var sc = screw.AddComponent<screwController>();
                sc.rotationSpeed = 360;
                sc.removeSpeed = 0.02f;
                sc.removedThreshold = 0.03f; // out after 1.5 s
                // The hint and the VFX share the screw's position. Each screw reports its
                // Unscrewed event to the same alarm method.
                sc.UIHint = B.Obj("screwHint" + (i + 1), a, at);
                sc.VFX = B.Obj("screwVFX" + (i + 1), a, at, false);
                sc.Unscrewed.AddListener(alarm.OnScrewUnscrewed);
            }

            // Power unit: three switches, three lights.
            var pu = B.Obj("powerUnit", s, new Vector3(-0.3f, -0.3f, 0.27f)).AddComponent<powerUnitController>();
            // The switches are 0.1 apart along x. Each light sits 0.06 below its switch at the
            // same x.
            pu.switch1 = Switch("switch1", -0.1f, pu.transform);
            pu.switch2 = Switch("switch2", 0, pu.transform);
            pu.switch3 = Switch("switch3", 0.1f, pu.transform);
            pu.Light1 = Lamp("light1", pu.transform, new Vector3(-0.1f, -0.06f, 0));
            pu.Light2 = Lamp("light2", pu.transform, new Vector3(0, -0.06f, 0));
            pu.Light3 = Lamp("light3", pu.transform, new Vector3(0.1f, -0.06f, 0));
            pu.lightOn = Mat("lightOn");
            pu.lightOff = Mat("lightOff");
            // Only the first and third flags are set here.
            pu.oneOn = pu.threeOn = true;
            // Every tap is passed on; choosing what was touched is left to the power unit.
            EasyTouch.On_SimpleTap += g => { if (pu) pu.OnTouchableTouched(g.pickedObject); };

            // Comedy lever on the side (AR only: safeController hides it in gyro mode) and its hint.
            var lever = B.Solid("lever", s, new Vector3(0.42f, 0, 0.1f), 0.06f);
            var cl = lever.AddComponent<ComedyLeverController>();
            cl.maxRotation = 20;
            cl.lever = B.Obj("leverArm", lever.transform);
            var leverHint = B.Obj("leverHint", lever.transform, new Vector3(0, 0.1f, 0)).AddComponent<LeverUIController>();
            safe.ComedyLever = lever;
            // Swipes reach the lever only while its controller is active and enabled, so hiding
            // the lever also stops them. The hint moves only for swipes that start on the lever,
            // and gets the vertical part of the swipe.
            EasyTouch.On_Swipe += g =>
            {
                if (!cl || !cl.isActiveAndEnabled) return;
                cl.OnSwipe(g);
                if (g.pickedObject == lever) leverHint.LeverSwipe(g.swipeVector.y);
            };
            EasyTouch.On_SwipeEnd += g => { if (cl && cl.isActiveAndEnabled) cl.OnSwipeEnd(g); };

            // Rotate hint and its overlay (a swipe on it or any twist dismisses it), distance-faded labels.
            var rotateHint = B.Obj("rotateHint", s, new Vector3(0.1f, 0.55f, 0.3f));
            rotateHint.AddComponent<rotateController>();
            B.Solid("rotateOverlay", rotateHint.transform, Vector3.zero, 0.05f).AddComponent<rotateOverlayController>();
            Fader("SafeUI", s, new Vector3(0.1f, 0.48f, 0.3f));
            Fader("PanelUI", s, new Vector3(-0.3f, 0.42f, 0.3f));

            var p = new Parts { container = container, handle = handle, safe = safe };
            ScreenUI(p);
            return p;
        }

        static void ScreenUI(Parts p)
        {
            var ui = B.Obj("ScreenUI");
            var t = ui.transform;
            p.ui = t;
            var c = ui.AddComponent<ScreenUIController>();
            c.safetyDevicesPanel = B.Obj("safetyDevicesPanel", t);
            c.DevicesActive = Text("devicesActive", c.safetyDevicesPanel.transform, "2");
            // The assignment stores the label in Parts and passes its object to the controller in
            // one step.
            c.scanningLabel = (p.scanning = Text("scanningLabel", t, "SCANNING")).gameObject;
            // Both instruction labels start hidden. Only the second one fades out after being
            // shown.
            c.instructionLabel = Typed("instructionLabel", t, "Tap the surface to place the safe", false);
            c.instructionLabel2 = Typed("instructionLabel2", t, "Crack the dial and defuse the alarm", true);
            c.timerPanel = B.Obj("timerPanel", t);
            c.joypadPanel = B.Obj("joypad", t, default, false);
            c.LoadingUI = B.Obj("loadingUI", t, default, false);
            c.LockPanel = B.Obj("lockPanel", t, default, false);
            c.ARHelpPanel = B.Obj("arHelp", t);
            c.KnobHelpCanvas = Help("knobHelp", t, "Turn the dial through the combination");
            c.PanelHelpCanvas = Help("panelHelp", t, "Unscrew the alarm panel");
            c.WireHelpCanvas = Help("wireHelp", t, "Cut the right wire");
            c.FinalHelpCanvas = Help("finalHelp", t, "Swipe the handle to open the safe");
            c.helpCountdown = 5;

            var lives = B.Obj("LivesUI", t);
            var lu = lives.AddComponent<LivesUIController>();
            // The five life slots and their container all start inactive, each slot with its own
            // Animator.
            var box = B.Obj("container", lives.transform, default, false);
            lu.lives = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                lu.lives[i] = B.Obj("life" + (i + 1), box.transform, default, false);
                lu.lives[i].AddComponent<Animator>();
            }
            c.livesPanel = lives;

            var over = B.Obj("GameOverUI", t);
            over.AddComponent<Animator>();
            over.AddComponent<SafeGameOverUIController>().text = Text("gameOverText", over.transform, "");
        }

        /// <summary>
        /// All three cameras in this file come through here, since an unqualified Cam resolves to
        /// this overload, not to Build.Cam. So each camera also gets a ViewportRatioFitter.
        /// </summary>
        static GameObject Cam(string name, Transform parent)
        {
            var go = B.Cam(name, parent);
            go.AddComponent<ViewportRatioFitter>();
            return go;
        }

        // Prefab of one dial number: numberController reads the number from its parent's name (the root,
        // renamed by KnobNumbersController), and the label is "textcontainer/text". Sizes: only one number
        // touches the pin at a time, and grown numbers (2x) never touch each other or the knob.
        static GameObject NumberPrefab()
        {
            var root = B.Obj("number");
            // Like the pin, the number box is a trigger sphere offset by R from its root.
            var box = B.Solid("textcontainer", root.transform, new Vector3(0, R, 0), 0.02f, true);
            box.AddComponent<AudioSource>();
            var n = box.AddComponent<numberController>();
            n.growInterval = 0.1f;
            n.clickSound = Clip("click");
            Text("text", box.transform, "0");
            // The prefab is registered before it is returned to the ring.
            EngineHost.Prefab(root);
            return root;
        }

        static GameObject Wire(string colour, int i, Transform alarm, out GameObject cut)
        {
            // The wires stack 0.08 apart from y 0.16 down to y -0.16 (i=0 to 4). Their 0.03 radii
            // leave 0.02 between neighbouring colliders, so a tap picks only one wire.
            var at = new Vector3(0, 0.16f - 0.08f * i, 0);
            cut = B.Obj("wire" + colour + "Cut", alarm, at);
            return B.Solid("wire" + colour, alarm, at, 0.03f);
        }

        static GameObject Switch(string name, float x, Transform unit)
        {
            var go = B.Solid(name, unit, new Vector3(x, 0.03f, 0.02f), 0.03f);
            // Each switch is tilted 30° about x.
            go.transform.localRotation = Quaternion.Euler(30, 0, 0);
            return go;
        }

        static GameObject Lamp(string name, Transform parent, Vector3 at)
        {
            var go = B.Obj(name, parent, at);
            // The material takes the lamp's name. This serves the dial glass and the three power
            // lights.
            go.AddComponent<Renderer>().material = Mat(name);
            return go;
        }

        static void Fader(string tag, Transform parent, Vector3 at)
        {
            var go = B.Obj(tag, parent, at);
            // The object's name and its tag are the same string. Assigning a tag that is not
            // defined in the project throws at run time.
            go.tag = tag;
            go.AddComponent<Canvas>();
            go.AddComponent<CanvasGroup>();
            var f = go.AddComponent<DIstanceAppearingUI>();
            f.startDistanceThreshold = 2.5f;
            f.endDistanceThreshold = 1;
        }

        static TextMeshProUGUI Text(string name, Transform parent, string text, Vector3 at = default, bool active = true)
        {
            // Labels default to the parent's origin and start active unless told otherwise.
            var t = B.Obj(name, parent, at, active).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        static GameObject Typed(string name, Transform parent, string text, bool fadeOut)
        {
            var go = Text(name, parent, text, default, false).gameObject;
            var tt = go.AddComponent<TeleType>();
            tt.fadeOut = fadeOut;
            tt.timeVisible = 3;
            tt.appearDelay = 0.5f;
            return go;
        }

        static GameObject Help(string name, Transform parent, string text)
        {
            var go = Text(name, parent, text, default, false).gameObject;
            // Help differs from Typed in using TeleTypeNew, always fading out and staying visible
            // 4 s instead of 3. Both start inactive.
            var tt = go.AddComponent<TeleTypeNew>();
            tt.fadeOut = true;
            tt.timeVisible = 4;
            tt.appearDelay = 0.5f;
            return go;
        }

        static GameObject UiButton(string name, Transform parent, UnityAction click, bool active = true)
        {
            var go = B.Obj(name, parent, default, active);
            go.AddComponent<Button>().onClick.AddListener(click);
            return go;
        }

        static AudioClip Clip(string name) { return new AudioClip { name = name }; }

        static Material Mat(string name) { return new Material { name = name }; }
    }
}
