using System;
using System.Collections.Generic;
using System.Linq;
using Messenger;
using Snatch;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>The rules the scenes rest on: the lock, the alarm, lives, the result message, the messenger, timings.</summary>
    public class RuleTests
    {
        // ---- LockController ----

        [Theory] // a one-step combination opens only when the turn goes its way
        [InlineData(0, 1, 0)] // 0 -> 1 left
        [InlineData(0, 9, 1)] // 0 -> 9 right (wrap)
        [InlineData(0, 5, 0)] // other jumps from 0: left
        [InlineData(9, 0, 0)] // 9 -> 0 left (wrap)
        [InlineData(9, 8, 1)] // 9 -> 8 right
        [InlineData(9, 3, 0)] // other jumps from 9: left
        [InlineData(4, 6, 0)] // rising: left
        [InlineData(4, 2, 1)] // falling: right
        public void LockReadsTheDirectionWithWrapAround(int from, int to, int dir)
        {
            Safe($"{{'dialCombination':[{{'dir':{dir},'num':{to}}}]}}");
            Do("wait 0.5");
            Dial(from, to);
            Assert.Equal("on", Lamp());
            Assert.True(Bool("bolt", "open"));
        }

        [Fact]
        public void LockAcceptsMatchingStepsAndResetsToTheFirstOnAWrongDirection()
        {
            Safe(); // left 3, right 7, left 5
            Do("wait 0.5");
            Dial(0, 3);
            Assert.Equal("green", Lamp());
            Assert.True(Obj("rotateRightInner").activeSelf);
            Do("wait 1.1");
            Dial(9, 8); // right, but not 7: nothing
            Assert.Equal("off", Lamp());
            Num(7);
            Assert.Equal("green", Lamp());
            Do("wait 1.1");
            Num(6); // right where left is due
            Do("wait 0.02");
            Assert.Equal("red", Lamp());
            Assert.True(Obj("rotateLeftInner").activeSelf);
            Assert.False(Bool("bolt", "open"));
            Do("wait 1.1");
            Dial(2, 3); // the first step again
            Assert.Equal("green", Lamp());
        }

        [Fact]
        public void RandomCombinationIsThreeAlternatingStepsBelowTheLastNumber()
        {
            for (int i = 0; i < 30; i++)
            {
                Safe("{'isDialRandom':true,'dialNumbers':6}");
                Do("wait 0.02");
                Combo[] c = EngineHost.FindComponent<LockController>().combination;
                Assert.Equal(3, c.Length);
                Assert.NotEqual(c[0].dir, c[1].dir);
                Assert.Equal(c[0].dir, c[2].dir);
                Assert.All(c, s => Assert.InRange(s.num, 0, 4));
            }
        }

        // ---- AlarmPanelController ----

        [Fact]
        public void WireCutsAreIgnoredUntilTheFourthScrewIsOut()
        {
            Safe();
            Do("wait 3.5", "tap screw1", "tap screw2", "tap screw3", "wait 2");
            Obj("alarm").GetComponent<AlarmPanelController>().OnCuttableCut(Obj("wireRed"));
            Assert.True(Obj("wireRed").activeSelf);
            Assert.False(Bool("bolt", "open"));
            Do("tap screw4", "wait 2", "tap wireRed");
            Assert.True(Obj("wireRedCut").activeSelf);
            Assert.True(Bool("bolt", "open"));
        }

        [Theory]
        [InlineData("brown", "wireBrown", "Cut the colour of earth")]
        [InlineData("Brown", "wireRed", "Cut the colour of fire")] // not a lowercase colour: red
        public void ConfigWireColourOrRedDefusesTheAlarm(string colour, string wire, string hint)
        {
            Safe($"{{'wireColor':'{colour}'}}");
            Do(Unscrew);
            Assert.Equal(hint, Text("postit"));
            Do("tap " + wire);
            Assert.True(Bool("bolt", "open"));
        }

        static readonly Dictionary<string, string> WireOf = new Dictionary<string, string>
        {
            ["Cut the colour of fire"] = "wireRed", ["Cut the colour of the sea"] = "wireBlue",
            ["Cut the colour of the sun"] = "wireYellow", ["Cut the colour of grass"] = "wireGreen",
            ["Cut the colour of earth"] = "wireBrown",
        };

        [Fact]
        public void RandomWireIsTheOneThePostitHints()
        {
            for (int i = 0; i < 30; i++)
            {
                Safe("{'isWireRandom':true,'isWrongWirePenalized':false}");
                Do(Unscrew);
                string right = WireOf[Text("postit")];
                foreach (var wrong in WireOf.Values.Where(w => w != right)) Do("tap " + wrong);
                Assert.False(Bool("bolt", "open"));
                Do("tap " + right);
                Assert.True(Bool("bolt", "open"));
            }
        }

        [Fact]
        public void AWireIsCutOnlyOnce()
        {
            Safe();
            Do(Unscrew);
            var alarm = Obj("alarm").GetComponent<AlarmPanelController>();
            alarm.OnCuttableCut(Obj("wireGreen"));
            alarm.OnCuttableCut(Obj("wireGreen"));
            Assert.True(Life(2)); // one life lost, not two
            Assert.False(Life(3));
        }

        // ---- lives, penalties, game over ----

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void OnlyAPenalizedMistakeCostsALife(bool dial, bool wire)
        {
            Safe($"{{'isDialResetPenalized':{(dial ? "true" : "false")},'isWrongWirePenalized':{(wire ? "true" : "false")}}}");
            Do("wait 0.5");
            Dial(0, 9); // right where left is due: the dial resets
            Do(Unscrew);
            Do("tap wireBlue");
            Assert.True(Life(2));
            Assert.False(Life(3));
        }

        [Fact]
        public void LosingTheLastLifeEndsTheGame()
        {
            Safe("{'lives':1}");
            Do("wait 0.5");
            Dial(0, 9);
            Assert.Equal("Clumsy! Time to retreat", Text("gameOverText"));
            Assert.True(Bool("GameOverUI", "gameover"));
            Do("wait 3.2");
            Assert.True(P.Quit);
            Assert.Contains("\"outcome\":0", Result);
        }

        [Fact]
        public void OnceTheSafeIsUnlockedLivesAndGameOverFreeze()
        {
            Safe("{'lives':2}");
            Do("wait 3.5", "turn knob 72", "wait 1.2", "turn knob -72");
            Assert.True(Life(1));
            Assert.False(Life(2));
            Do(Crack);
            Do(Unscrew);
            Do("tap wireRed", "tap wireBlue"); // the last life, after SafeUnlocked
            Assert.True(Life(1));
            Assert.Equal("", Text("gameOverText"));
            Assert.False(Bool("GameOverUI", "gameover"));
            Do("wait 3.5");
            Assert.False(P.Quit);
        }

        // ---- AndroidUtils.SetResultMessage ----

        [Theory]
        [InlineData("safe", "1", true, null, "{\"sceneType\":\"safe\",\"success\":true,\"outcome\":1}")]
        [InlineData("drones", "-1", false, null, "{\"sceneType\":\"drones\",\"success\":false,\"outcome\":-1}")]
        [InlineData("calrora", "1", true, "hate", "{\"sceneType\":\"calrora\",\"success\":true,\"outcome\":1,\"result\":\"hate\"}")]
        [InlineData("rp1arcade", "0", true, null, "{\"sceneType\":\"rp1arcade\",\"success\":true,\"outcome\":0}")]
        [InlineData("other", "1", true, null, "{\"sceneType\":\"other\",\"success\":true,\"outcome\":1}")]
        public void ResultMessageForEachSceneType(string scene, string outcome, bool success, string result, string json)
        {
            Start("intro", "safe-gyro");
            var args = new Dictionary<string, string> { ["sceneName"] = scene, ["outcome"] = outcome };
            if (result != null) args["result"] = result;
            AndroidUtils.SetResultMessage(success, args);
            Assert.Equal(json, EngineHost.LaunchExtras["jsonResult"]);
        }

        [Fact]
        public void ResultMessageRefusesANonNumberOutcome()
        {
            Start("intro", "safe-gyro");
            var args = new Dictionary<string, string> { ["sceneName"] = "safe", ["outcome"] = "won" };
            Assert.Throws<FormatException>(() => AndroidUtils.SetResultMessage(true, args));
            Assert.False(EngineHost.LaunchExtras.ContainsKey("jsonResult"));
        }

        // ---- SystemMessenger ----

        public class Door : MonoBehaviour, IDoorMessageTarget
        {
            public int got;
            public GameObject drop;
            public void DoorOpen() { got++; if (drop) SystemMessenger.RemoveListener(drop); }
        }

        public class Handle : MonoBehaviour, IHandleMessageTarget
        {
            public int got;
            public void HandleOpen() { got++; }
        }

        [Fact]
        public void MessengerReachesImplementersOnlyAndSurvivesARemovalDuringASend()
        {
            Start("intro", "safe-gyro");
            Door a = new GameObject("a").AddComponent<Door>(), b = new GameObject("b").AddComponent<Door>();
            Handle h = new GameObject("h").AddComponent<Handle>();
            Door c = new GameObject("c").AddComponent<Door>();
            a.drop = b.gameObject;
            foreach (var l in new Component[] { a, b, h, c }) SystemMessenger.AddListener(l.gameObject);
            SystemMessenger.Send<IDoorMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.DoorOpen());
            Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { a.got, b.got, h.got, c.got });
            SystemMessenger.Send<IDoorMessageTarget>(new BaseEventData(EventSystem.current), (x, y) => x.DoorOpen());
            Assert.Equal(new[] { 2, 1, 0, 2 }, new[] { a.got, b.got, h.got, c.got });
        }

        // ---- timings ----

        [Theory]
        [InlineData("UnityARKitSceneSafeReworked", "safe-ar")]
        [InlineData("AndroidSafe", "android-safe")]
        [InlineData("Drones", "drones")]
        [InlineData("Calrora", "calrora-ar")]
        public void SkipAppearsAfterTenSeconds(string scene, string sample)
        {
            Start(scene, sample);
            Do("wait 9.9");
            Assert.False(Obj("Skip").activeSelf);
            Do("wait 0.2");
            Assert.True(Obj("Skip").activeSelf);
        }

        [Fact]
        public void KnobResetWindowLeavesTurnsUncheckedForOneSecond()
        {
            Safe(); // left 3 first
            Do("wait 0.5");
            Dial(0, 9); // wrong direction: reset
            Assert.True(Life(2));
            Num(3); // left to 3 would be accepted, but the window is on
            Assert.NotEqual("green", Lamp());
            Do("wait 1.1");
            Assert.Equal("off", Lamp());
            Num(2); // right where left is due: checked again
            Assert.False(Life(2));
            Do("wait 0.02");
            Assert.Equal("red", Lamp());
        }
    }
}
