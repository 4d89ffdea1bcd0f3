using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>One test for each thing the scenes do for the player and the host app, played through example/'s scenes.</summary>
    public class JobTests
    {
        const string SafeWon = "{\"sceneType\":\"safe\",\"success\":true,\"outcome\":1}";

        [Theory] // 1
        [InlineData(true, 4)]
        [InlineData(false, 2)]
        public void ConfigPicksRootSoundAndLives(bool ar, int lives)
        {
            Safe($"{{'isAR':{(ar ? "true" : "false")},'isSoundEnabled':{(ar ? "false" : "true")},'lives':{lives}}}");
            Do("wait 0.1");
            Assert.Equal(ar, Obj("ARRoot").activeSelf);
            Assert.Equal(!ar, Obj("GyroRoot").activeSelf);
            Assert.Equal(ar, AudioListener.pause);
            Assert.Equal(!ar, Bool("safe", "found")); // gyro reveals at once
            Assert.True(Obj("life" + lives).activeSelf);
            Assert.False(Obj("life" + (lives + 1)).activeSelf);
        }

        [Fact] // 2
        public void ArScansThenATouchOnThePlanePlacesTheSafe()
        {
            Start("UnityARKitSceneSafeReworked", "safe-ar");
            Do("wait 1");
            Assert.StartsWith("SCANNING", Text("scanningLabel"));
            Do("plane -1", "look 0 -1 2", "wait 0.1");
            Assert.False(Obj("scanningLabel").activeSelf);
            Assert.True(Obj("instructionLabel").activeSelf);
            Assert.Equal(new Vector3(1000, 1000, 1000), Obj("ObjectContainer").transform.position); // parked out of view
            Do("touch 540 900");
            Assert.Equal(-1, Obj("ObjectContainer").transform.position.y, 3);
            Assert.True(Bool("safe", "found"));
            Assert.True(Obj("knobHelp").activeSelf);
        }

        [Fact] // 3
        public void SkipSwitchesToGyroAndPutsTheSafeOnTheAnchor()
        {
            Start("UnityARKitSceneSafeReworked", "safe-ar");
            Do("wait 10.1");
            Assert.Equal(new Vector3(1000, 1000, 1000), Obj("ObjectContainer").transform.position);
            Do("press Skip");
            Assert.Equal(Obj("GyroContainerAnchor").transform.position, Obj("ObjectContainer").transform.position);
            Assert.True(Obj("loadingUI").activeSelf);
            Assert.False(Obj("joypad").activeSelf);
        }

        [Theory] // 4
        [InlineData(1, 0.5f)]
        [InlineData(-1, -0.5f)]
        public void JoypadMovesAndTurnsTheSafeWithinItsHeights(int y, float clamped)
        {
            Start("UnityARKitSceneSafeReworked", "safe-ar");
            var rig = Obj("rig").transform;
            Do($"joypad 1 {y}", "wait 1");
            Assert.Equal(clamped, rig.localPosition.y, 3);
            Do("joypad 0 0");
            float turned = rig.localEulerAngles.y;
            Assert.NotEqual(0, turned, 1);
            Do("wait 0.5");
            Assert.Equal(turned, rig.localEulerAngles.y, 3);
        }

        [Fact] // 5
        public void TurningTheKnobThroughTheCombinationUnlocksTheDial()
        {
            Safe();
            Do("wait 3.5", "turn knob 72");
            Assert.Equal("red", Lamp());
            Assert.True(Life(2));
            Assert.False(Life(3));
            Do("wait 1.2", "turn knob -72", "turn knob -216");
            Assert.Equal("green", Lamp());
            Do("wait 1.2", "turn knob 432", "wait 1.2", "turn knob -576");
            Assert.Equal("on", Lamp());
            Assert.True(Bool("bolt", "open"));
            Assert.Equal("1", Text("devicesActive"));
        }

        [Fact] // 6
        public void UnscrewedPanelLetsTheConfigWireDefuseAndAWrongOneCostsALife()
        {
            Safe();
            Do(Unscrew);
            Do("tap wireBlue");
            Assert.True(Obj("wireBlueCut").activeSelf);
            Assert.True(Life(2));
            Assert.False(Life(3));
            Assert.False(Bool("bolt", "open"));
            Do("tap wireRed");
            Assert.True(Obj("wireRedCut").activeSelf);
            Assert.True(Bool("bolt", "open"));
            Assert.Equal("1", Text("devicesActive"));
        }

        [Fact] // 7
        public void WhenLockAndAlarmAreDoneTheHandleSwingsTheDoorOpen()
        {
            Safe();
            Do(Unscrew);
            Do("tap wireRed", "swipe handle 0 -200");
            Assert.False(Bool("handle", "open")); // the dial is still locked
            Do(Crack);
            Do("swipe handle 0 -200");
            Assert.True(Bool("handle", "open"));
            Do("wait 1.5");
            Assert.InRange(Obj("door").transform.localEulerAngles.y, 255f, 262f);
            Assert.True(Obj("parcel").GetComponent<Collider>().enabled);
        }

        [Fact] // 8
        public void TakingTheParcelReportsSuccess()
        {
            Safe();
            Do(Crack);
            Do(Unscrew);
            Do("tap wireRed", "swipe handle 0 -200", "wait 1.5", "tap parcel", "wait 2.5");
            Assert.True(P.Quit);
            Assert.Equal(-1, EngineHost.ResultCode);
            Assert.Equal(SafeWon, Result);
        }

        [Fact] // 9
        public void TimerRunningOutEndsTheGameWithOutcomeZero()
        {
            Safe("{'timer':5}");
            Do("wait 5.1");
            Assert.Equal("Time is up!", Text("gameOverText"));
            Assert.True(Bool("GameOverUI", "gameover"));
            Assert.False(P.Quit);
            Do("wait 3.2");
            Assert.Contains("\"sceneType\":\"safe\",", Result);
            Assert.Contains("\"outcome\":0", Result);
        }

        [Theory] // 10
        [InlineData("UnityARKitSceneSafeReworked", "safe-gyro", "safe")]
        [InlineData("AndroidSafe", "android-safe", "safe")]
        [InlineData("Drones", "drones", "drones")]
        [InlineData("Calrora", "calrora", "calrora")]
        public void CancelReportsOutcomeMinusOne(string scene, string sample, string type)
        {
            Start(scene, sample);
            Do("wait 0.5", "press Cancel");
            Assert.True(P.Quit);
            Assert.Equal(-1, EngineHost.ResultCode);
            Assert.Contains($"\"sceneType\":\"{type}\",\"success\":false,\"outcome\":-1", Result);
        }

        [Fact] // 10
        public void PauseSetsTheResultAndTheBackKeyQuits()
        {
            Safe();
            Do("wait 0.5", "pause");
            Assert.False(P.Quit);
            Assert.Equal(-1, EngineHost.ResultCode);
            Assert.Equal("Launched and exited safe experience.", EngineHost.ResultExtras["message"]);
            Do("key Escape");
            Assert.True(P.Quit);
        }

        [Fact] // 11
        public void AndroidSafeCameraToursAsLockAndAlarmOpenAndSkipWins()
        {
            Start("AndroidSafe", "android-safe");
            var cam = Obj("Main Camera").transform;
            Do("wait 3.1");
            Assert.Equal(0, Vector3.Distance(Obj("camPos0").transform.position, cam.position), 3);
            Do(Crack);
            Do("wait 3.1");
            Assert.Equal(0, Vector3.Distance(Obj("camPos2").transform.position, cam.position), 3);
            Do(Unscrew);
            Do("tap wireRed", "wait 3.1");
            Assert.Equal(0, Vector3.Distance(Obj("camPos7").transform.position, cam.position), 3);
            Do("press Skip");
            Assert.Equal(SafeWon, Result);
        }

        [Fact] // 12
        public void NetCatchingTheParcelWinsTheDronesAMissDoesNot()
        {
            Start("Drones", "drones");
            Do("plane 0", "wait 2");
            Assert.True(Bool("Hole", "found"));
            Assert.True(Obj("Instruction2").activeSelf);
            Do("look 3 1.5 3", "swipe parcel 0 500", "wait 1");
            Assert.False(P.Quit);
            Do("wait 7", "look 0 0 3", "swipe parcel 0 500", "wait 1");
            Assert.Contains("Analytics event: Success", P.Output);
            Assert.True(Obj("SuccessLabel").activeSelf);
            Assert.Equal("{\"sceneType\":\"drones\",\"success\":true,\"outcome\":1}", Result);
        }

        [Fact] // 13
        public void CalroraRevealsThenLoveIsConfirmedInTheDialog()
        {
            Start("Calrora", "calrora");
            Do("wait 1.5");
            Assert.False(Bool("Plinth", "found"));
            Do("wait 0.2");
            Assert.True(Bool("Plinth", "found"));
            Do("tap love", "wait 4");
            Assert.True(Bool("Dialog", "open"));
            Assert.Equal("Here’s a parcel we know you will love.", Text("Text"));
            Do("press Confirm", "wait 2");
            Assert.Equal("{\"sceneType\":\"calrora\",\"success\":true,\"outcome\":1,\"result\":\"love\"}", Result);
        }

        [Fact] // 13
        public void CalroraDialogCancelClosesTheDialogWithoutAResult()
        {
            Start("Calrora", "calrora");
            Do("wait 1.7", "tap hate", "wait 4");
            Assert.Equal("Are you sure? Give it another crack.", Text("Text"));
            Do("press DialogCancel", "wait 2");
            Assert.False(Bool("Dialog", "open"));
            Assert.False(P.Quit);
        }

        [Theory] // 14
        [InlineData("SafeButton", "safe-gyro", "knob")]
        [InlineData("DronesButton", "drones", "Launcher")]
        public void IntroButtonsLoadTheirScenes(string button, string sample, string part)
        {
            Start("intro", sample);
            Do("press " + button, "wait 0.1");
            Assert.NotNull(Obj(part));
            Assert.Null(Obj("introSceneController"));
        }

        [Fact] // 15
        public void PowerUnitSwitchTogglesItsLights()
        {
            Safe();
            Do("wait 3.5", "tap switch2", "wait 0.1");
            Assert.Equal("lightOff", Obj("light1").GetComponent<Renderer>().material.name);
            Assert.Equal("lightOn", Obj("light2").GetComponent<Renderer>().material.name);
            Assert.Equal("lightOn", Obj("light3").GetComponent<Renderer>().material.name);
            Assert.Equal(330, Obj("switch2").transform.localEulerAngles.x, 1);
        }
    }
}
