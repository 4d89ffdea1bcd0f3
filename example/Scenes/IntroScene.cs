// The "intro" scene: introSceneController and its two buttons.
// Names for actions: SafeButton (loads the safe scene), DronesButton (loads the drones scene).
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static class IntroScene
    {
        public static void Build()
        {
            var cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();

            var controller = Obj("introSceneController").AddComponent<introSceneController>();
            var canvas = Obj("Canvas");
            canvas.AddComponent<Canvas>();
            Obj("SafeButton", canvas.transform).AddComponent<Button>().onClick.AddListener(controller.OnToonSafeScenePressed);
            Obj("DronesButton", canvas.transform).AddComponent<Button>().onClick.AddListener(controller.OnHookScenePressed);
        }
    }
}
