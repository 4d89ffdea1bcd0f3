// The "Calrora" scene: PlinthSceneManager, the plinth with its love and hate buttons, the drone,
// the portal and the ground. The camera, held 1.5 m up, looks down at (0, 0, 3): a plane at height 0
// is hit there by a touch at the screen centre (AR); in gyro mode the content already stands there.
// Names for actions: love, hate (the plinth's buttons; tap them), Confirm, DialogCancel (the
// dialog's buttons), Cancel (leaves the scene), Skip (shown after 10 s of scanning), Dialog,
// ObjectContainer, Plinth, Drone, Portal, Arrows, Ground, ScanningLabel, Instruction1, Instruction2,
// LoadingUI, ScanAnimation, Joypad, ARRoot, GyroRoot, FocusSquare.
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.iOS;
using static Example.Build;

namespace Example
{
    static class CalroraScene
    {
        public static void Build()
        {
            var cam = Cam("Main Camera", null, new Vector3(0, 1.5f, 0));
            cam.transform.LookAt(new Vector3(0, 0, 3));
            var scanlines = cam.AddComponent<ImageEffectScanlines>();

            // The content faces the camera; AR placement turns it the same way.
            var container = Obj("ObjectContainer", null, new Vector3(0, 0, 3));
            container.transform.rotation = Quaternion.Euler(0, 180, 0);
            var confetti = Obj("Confetti");
            confetti.AddComponent<DestroyAfterSeconds>().life = 3;
            EngineHost.Prefab(confetti);

            var plinthObj = Obj("Plinth", container.transform);
            plinthObj.AddComponent<Animator>();
            plinthObj.AddComponent<AudioSource>().clip = new AudioClip { name = "plinthSound" };
            var plinth = plinthObj.AddComponent<PlinthController>();
            plinth.LoveContainer = Choice("love", plinthObj.transform, new Vector3(0.3f, 1, 0));
            plinth.HateContainer = Choice("hate", plinthObj.transform, new Vector3(-0.3f, 1, 0));
            plinth.confettiBurst = confetti;
            Solid("PlinthCollider", container.transform, Vector3.zero, 0.3f, true).AddComponent<plinthColliderController>();

            var drone = Obj("Drone", container.transform, new Vector3(0, 1.5f, 0));
            drone.AddComponent<Animator>();
            drone.AddComponent<PlinthDroneController>();

            var portal = Obj("Portal", container.transform, new Vector3(0, 0, 1));
            portal.AddComponent<Animator>();
            portal.AddComponent<PortalController>().Arrows = Obj("Arrows", portal.transform, default, false);

            var ground = Obj("Ground", container.transform);
            ground.AddComponent<Animator>();
            ground.AddComponent<AudioSource>();
            ground.AddComponent<GroundController>().openingSound = new AudioClip { name = "groundOpening" };

            // AR places the container where a touch meets a plane (and lookAtCamera turns it then);
            // gyro mode keeps it where it stands, Skip puts it on the anchor.
            var arRoot = Obj("ARRoot", null, default, false);
            var arHit = container.AddComponent<CustomARHitComponent>();
            arHit.m_HitTransform = container.transform;
            arHit.focusSquare = Obj("FocusSquare", arRoot.transform);
            arHit.deadZones = new RectTransform[0];
            arHit.onPlaneHit.AddListener(container.AddComponent<lookAtCamera>().OnPlaneHit);
            var gyroRoot = Obj("GyroRoot", null, default, false);
            var anchor = Obj("GyroAnchor", gyroRoot.transform, new Vector3(0, 0, 3));
            anchor.transform.rotation = Quaternion.Euler(0, 180, 0);

            var ui = Obj("ScreenUI");
            ui.AddComponent<Canvas>();
            var scanning = Obj("ScanningLabel", ui.transform);
            var skip = Obj("Skip", ui.transform, default, false);
            var managerObj = Obj("PlinthSceneManager");
            managerObj.AddComponent<AudioSource>();
            managerObj.AddComponent<AndroidUtils>();
            var manager = managerObj.AddComponent<PlinthSceneManager>();
            manager.GyroScene = gyroRoot;
            manager.ARScene = arRoot;
            manager.ObjectContainer = container;
            manager.GyroContainerAnchor = anchor.transform;
            manager.instructions = scanning.AddComponent<TextMeshProUGUI>();
            manager.imageEffect = scanlines;
            manager.skipButton = skip;
            manager.GameOverTune = new AudioClip { name = "gameOver" };
            manager.FinalDelay = 1;
            skip.AddComponent<Button>().onClick.AddListener(manager.onNoARTapped);
            Obj("Cancel", ui.transform).AddComponent<Button>().onClick.AddListener(manager.OnCancelScene);

            var dialog = Obj("Dialog", ui.transform);
            dialog.AddComponent<Animator>();
            Obj("Text", dialog.transform).AddComponent<TextMeshProUGUI>();
            var panel = ui.AddComponent<PlinthUIController>();
            panel.scanningLabel = scanning;
            panel.instructionLabel = Obj("Instruction1", ui.transform, default, false);
            panel.instructionLabel2 = Obj("Instruction2", ui.transform, default, false);
            panel.joypadPanel = Obj("Joypad", ui.transform);
            panel.Dialog = dialog;
            panel.ScanAnimation = Obj("ScanAnimation", ui.transform);
            panel.LoadingUI = Obj("LoadingUI", ui.transform, default, false);
            Obj("Confirm", dialog.transform).AddComponent<Button>().onClick.AddListener(panel.DialogConfirm);
            Obj("DialogCancel", dialog.transform).AddComponent<Button>().onClick.AddListener(panel.DialogCancel);

            // The buttons' touch hooks: a finger down on a choice presses it, lifting it releases it.
            EasyTouch.On_TouchStart += g => { if (plinth) plinth.InteractableTouched(g.pickedObject); };
            EasyTouch.On_TouchUp += g => { if (plinth) plinth.OnInteractableUp(g.pickedObject); };
        }

        // A choice: a touchable container with its sound, and "Canvas/button" carrying the Image.
        static GameObject Choice(string name, Transform plinth, Vector3 localPosition)
        {
            var choice = Solid(name, plinth, localPosition, 0.2f);
            choice.AddComponent<AudioSource>().clip = new AudioClip { name = name + "Sound" };
            var canvas = Obj("Canvas", choice.transform);
            canvas.AddComponent<Canvas>();
            Obj("button", canvas.transform).AddComponent<Image>();
            return choice;
        }
    }
}
