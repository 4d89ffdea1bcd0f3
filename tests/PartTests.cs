/*
 * Each test drives one scene through the shared Play helpers and then checks the result. Start or
 * Safe loads a scene together with a sample, and Do plays scripted steps such as waits, touches,
 * swipes, presses and slider sets. Obj, Bool and the scene objects' components are then read for
 * the assertions. Every test loads its own scene before its first lookup, so its reads only see
 * that scene.
 */
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>The other scene parts do what their code says when their trigger comes.</summary>
    public class PartTests
    {
        [Fact]
        public void LeverTiltsOnASwipeHidesItsHintAndSpringsBack()
        {
            Start("UnityARKitSceneSafeReworked", "safe-ar");
            // The lever is only swiped after the plane, look and touch steps and the three-second
            // wait that follow the scene start.
            Do("wait 1", "plane -1", "look 0 -1 2", "touch 540 900", "wait 3", "swipe lever 0 -300");
            Assert.InRange(Obj("leverArm").transform.localEulerAngles.z, 5f, 30f);
            Assert.False(Obj("leverHint").activeSelf);
            Do("wait 0.6");
            // localEulerAngles reports angles from 0 to 360, so this only passes once the arm is
            // back at rest and not overshooting below zero.
            Assert.Equal(0, Obj("leverArm").transform.localEulerAngles.z, 1);
        }

        [Fact]
        public void OverlayGoesOnASwipeAndOnlyThreeFingersTurnTheHint()
        {
            Safe();
            var hint = Obj("rotateHint").transform;
            // The yaw is kept as a baseline, so a swipe can be shown to leave the hint unturned.
            float yaw = hint.localEulerAngles.y;
            Do("wait 3.5", "swipe rotateHint 100 0");
            Assert.False(Obj("rotateOverlay").activeSelf);
            Assert.Equal(yaw, hint.localEulerAngles.y, 3);
            // The trailing 3 is the finger count; only this swipe may change the yaw.
            Do("swipe rotateHint 100 0 3");
            Assert.NotEqual(yaw, hint.localEulerAngles.y, 1);
        }

        [Fact]
        public void GyroCameraIsLetterboxedWalksLevelAndTheSafeUiFadesIn()
        {
            Safe();
            var cam = Obj("GyroCamera");
            Do("wait 3.2");
            Rect r = cam.GetComponent<Camera>().rect;
            // With the 0.01 tolerance of Near, the viewport is 0.82 wide starting at 0.09, leaving
            // 0.09 on each side, since 0.09 + 0.82 + 0.09 = 1.
            Assert.Equal(new[] { 0.09f, 0, 0.82f, 1 }, new[] { r.x, r.y, r.width, r.height }, new Near());
            // The alpha is captured before walking, so the later read can show the fade has
            // advanced.
            float far = Obj("SafeUI").GetComponent<CanvasGroup>().alpha;
            Do("press Walk 1");
            Assert.InRange(cam.transform.position.z, 0.5f, 0.7f);
            Assert.Equal(0, cam.transform.position.y, 3);
            Assert.True(Obj("SafeUI").GetComponent<CanvasGroup>().alpha > far);
            float z = cam.transform.position.z;
            Do("wait 1");
            // Once the press is over, a second of waiting must not move the camera.
            Assert.Equal(z, cam.transform.position.z, 3);
        }

        [Fact]
        public void DronesSliderTurnsThePlacedContentAndUnlockingPlacesItAgain()
        {
            Start("Drones", "drones");
            var container = Obj("Container").transform;
            Do("plane 0", "wait 2", "set rotationSlider 45");
            Assert.Equal(45, container.eulerAngles.y, 1);
            Do("look 1 0 4", "wait 0.1");
            // While locked, looking elsewhere leaves the content where it was placed.
            Assert.Equal(0, Vector3.Distance(new Vector3(0, 0, 3), container.position), 3);
            Do("set lockToggle 0", "wait 0.1");
            Assert.Equal(0, Vector3.Distance(new Vector3(1, 0, 4), container.position), 3);
        }

        [Fact]
        public void TextTypesOutThenFadesAway()
        {
            Safe();
            var text = Obj("instructionLabel2").GetComponent<TMP_Text>();
            var typed = text.GetComponent<TMPro.Examples.TeleType>();
            int shown = 0, gone = 0;
            typed.finishedShowing.AddListener(() => shown++);
            typed.fadedOut.AddListener(() => gone++);
            Do("wait 1");
            // After one second the reveal is partway: at least one character is shown but not all
            // of them.
            Assert.InRange(text.maxVisibleCharacters, 1, text.text.Length - 1);
            Do("wait 1.5");
            Assert.Equal(text.text.Length, text.maxVisibleCharacters);
            Do("wait 4");
            Assert.Equal(0, text.maxVisibleCharacters);
            Assert.Equal((1, 1), (shown, gone)); // one reveal on the first activation

            // The help text (TeleTypeNew) fades a character at a time from the full text, once.
            var help = Obj("knobHelp").GetComponent<TMP_Text>();
            int faded = 0;
            help.GetComponent<TMPro.Examples.TeleTypeNew>().fadedOut.AddListener(() => faded++);
            // Unlike the typed label, this text is already mid-fade when first read.
            Assert.InRange(help.maxVisibleCharacters, 1, help.text.Length - 1);
            Do("wait 1");
            Assert.Equal((0, 1), (help.maxVisibleCharacters, faded));
        }

        [Fact]
        public void CutWireEffectIsGoneAfterItsLife()
        {
            Safe();
            Do(Unscrew);
            Do("tap wireRed");
            Assert.NotNull(Obj("wireCutVFX(Clone)"));
            Do("wait 1.1");
            // A 1.1 s wait outlasts the effect's life.
            Assert.Null(Obj("wireCutVFX(Clone)"));
        }

        [Fact]
        public void PortalArrowsComeFourSecondsAfterTheReveal()
        {
            Start("Calrora", "calrora");
            Do("wait 1.7");
            Assert.True(Bool("Portal", "open"));
            // After 1.7 + 3.8 = 5.5 s the arrows are still hidden, and by 5.7 s they show, so they
            // appear within that 0.2 s gap.
            Do("wait 3.8");
            Assert.False(Obj("Arrows").activeSelf);
            Do("wait 0.2");
            Assert.True(Obj("Arrows").activeSelf);
        }

        [Fact]
        public void PlacedCalroraContentTurnsToTheCameraWithoutYaw()
        {
            Start("Calrora", "calrora-ar");
            Do("plane 0", "touch 540 960");
            Vector3 e = Obj("ObjectContainer").transform.eulerAngles;
            Assert.Equal(0, e.y, 3);
            // Zero yaw with a nonzero pitch means the content tilts toward the camera without
            // turning around it.
            Assert.NotEqual(0, e.x, 1);
        }

        class Near : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) => Mathf.Abs(a - b) < 0.01f;
            /// <summary>
            /// The constant hash makes every pair of floats fall through to Equals; a value-based
            /// hash could split two near values apart.
            /// </summary>
            public int GetHashCode(float f) => 0;
        }
    }
}
