// The "Drones" scene: GunSceneManager and the net gun. The camera, held 1.5 m up, looks down at
// (0, 0, 3), so a plane at height 0 is found under the screen centre and the hole and the parcel
// are placed there; a swipe fires the net along the camera's view, which reaches the parcel.
// Names for actions: Cancel, Skip, rotationSlider, lockToggle, parcel, Hole, Container, Launcher (on the
// camera), FocusSquare, GunSceneManager, ScanningLabel, Instruction1, Instruction2, SuccessLabel, SwipeHint,
// Indicators; a fired net is "Net(Clone)".
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine.XR.iOS;
using TMPro;
using static Example.Build;

namespace Example
{
    static class DronesScene
    {
        public static void Build()
        {
            var cam = Cam("Main Camera", null, new Vector3(0, 1.5f, 0));
            cam.transform.LookAt(new Vector3(0, 0, 3));
            var lines = cam.AddComponent<ImageEffectScanlines>();

            // The net: the root is what LauncherFPS spawns; its child flies and catches.
            var vfx = Obj("NetVFX");
            vfx.AddComponent<DestroyAfterSeconds>().life = 2;
            EngineHost.Prefab(vfx);
            var net = Obj("Net");
            var netBody = Obj("NetProjectile", net.transform);
            netBody.AddComponent<Rigidbody>();
            netBody.AddComponent<SphereCollider>().radius = 0.4f;
            netBody.AddComponent<AudioSource>();
            netBody.AddComponent<Renderer>();
            var projectile = netBody.AddComponent<ProjectileComponent>();
            projectile.closedNet = Obj("closedNet", netBody.transform, default, false);
            projectile.VFX = vfx;
            projectile.successSound = new AudioClip { name = "success" };
            EngineHost.Prefab(net);

            var pickUp = Obj("pickUp");
            EngineHost.Prefab(pickUp);
            EngineHost.RegisterResource("Prefabs/pickUp", pickUp);

            var launcher = Obj("Launcher", cam.transform).AddComponent<LauncherFPS>();
            launcher.net = net;
            launcher.speed = 15;

            // What the found plane places: the hole and the parcel above it.
            var container = Obj("Container");
            var hole = Obj("Hole", container.transform);
            hole.AddComponent<AudioSource>();
            hole.AddComponent<Animator>();
            hole.AddComponent<holeController>().openingSound = new AudioClip { name = "holeOpening" };
            var parcel = Solid("parcel", container.transform, new Vector3(0, 0.25f, 0), 0.25f);
            parcel.tag = "parcel";
            parcel.AddComponent<Renderer>();

            // It sits on the container it places, so the slider turns what shows.
            container.AddComponent<AudioSource>();
            container.AddComponent<AnalyticsTracker>().eventName = "PlaneFoundTime";
            var position = container.AddComponent<NoTouchARKitPositionComponent>();
            position.m_HitTransform = container.transform;
            position.focusSquare = Obj("FocusSquare", container.transform);
            position.foundClip = new AudioClip { name = "planeFound" };

            var ui = Obj("ScreenUI");
            ui.AddComponent<Canvas>();
            var skip = Obj("Skip", ui.transform, default, false);
            var manager = Obj("GunSceneManager");
            manager.AddComponent<AudioSource>();
            manager.AddComponent<AndroidUtils>();
            manager.AddComponent<AnalyticsTracker>().eventName = "Success";
            manager.AddComponent<AnalyticsTracker>().eventName = "Cancel";
            var gun = manager.AddComponent<GunSceneManager>();
            gun.lines = lines;
            gun.scannerAudio = new AudioClip { name = "scanner" };
            gun.skipButton = skip;
            skip.AddComponent<Button>().onClick.AddListener(gun.OnSkip);
            Obj("Cancel", ui.transform).AddComponent<Button>().onClick.AddListener(gun.OnCancelScene);
            Obj("rotationSlider", ui.transform).AddComponent<Slider>().onValueChanged.AddListener(position.OnSliderChanged);
            Obj("lockToggle", ui.transform).AddComponent<Toggle>().onValueChanged.AddListener(position.OnLockToggled);

            var labels = ui.AddComponent<GunScreenUIController>();
            labels.scanningLabel = Obj("ScanningLabel", ui.transform).AddComponent<TextMeshProUGUI>();
            labels.instruction1Label = Obj("Instruction1", ui.transform, default, false);
            labels.instruction2Label = Obj("Instruction2", ui.transform, default, false);
            labels.successLabel = Obj("SuccessLabel", ui.transform, default, false);
            var hint = Obj("SwipeHint", ui.transform);
            hint.AddComponent<Animator>();
            hint.AddComponent<NetGunUIController>();
            var offScreen = Obj("OffScreen", ui.transform).AddComponent<OffScreenManager>();
            offScreen.indicators = Obj("Indicators", offScreen.transform, default, false);
        }
    }
}
