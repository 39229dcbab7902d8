using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : Play
    {
        [Fact]
        public void StartReadsSavedDataAndOpensHome()
        {
            File.WriteAllText(prefs, "{\"strings\":{\"userName\":\"Ann\",\"usercoins\":\"1200\"},\"ints\":{\"sound\":0,\"music\":1,\"vibrate\":0}}");
            game = Player.CommandRunner.Start(prefs);

            Assert.Equal("Ann", GS.Inst.userName);
            Assert.Equal(1200, GS.Inst.usercoins);
            Assert.False(GS.Inst.isSound);
            Assert.True(GS.Inst.isMusic);
            Assert.False(GS.Inst.isVibrate);
            Assert.StartsWith("== HomeUI\n  [single]\n  [challenge]\n  [setting]\n  [skin]", Screen());
        }

        [Fact]
        public void SkinShopBuysUnlocksSelectsAndNames()
        {
            GS.Inst.usercoins = 1200;
            Run("click HomeUI/skin", "click SkinUI/next", "click SkinUI/select");
            Assert.Equal(700, GS.Inst.usercoins);
            Assert.Contains("1", SkinUI.Inst.purchasedCharacter);

            Run("click SkinUI/next", "click SkinUI/select");
            Assert.Contains("Toast: Not enough coin to unlock!", output.ToString());
            Assert.DoesNotContain("2", SkinUI.Inst.purchasedCharacter);

            Run("click SkinUI/next", "click SkinUI/next", "click SkinUI/next", "click SkinUI/next", "click SkinUI/select");
            Assert.Contains("Toast: Requirements not fullfil to unlock!", output.ToString());
            ChallengeUI.Inst.challangeList[1] = "clear";
            Run("click SkinUI/select");
            Assert.Contains("6", SkinUI.Inst.purchasedCharacter);

            Run("click SkinUI/prev", "click SkinUI/prev", "click SkinUI/prev", "click SkinUI/prev", "click SkinUI/prev");
            Assert.Contains("Skin1: skin 1\n", Screen());
            Run("click SkinUI/select");
            Assert.Equal(1, PlayUI.Inst.soloSkinIndex);
            Assert.Contains("[select] selected (disabled)", Screen());

            Run("type SkinUI/name  Zed ");
            Assert.Equal("Zed", GS.Inst.userName);
        }

        [Fact]
        public void SettingsSwitchSoundMusicAndVibration()
        {
            Run("click HomeUI/setting", "click SettingUI/sound", "click SettingUI/music", "click SettingUI/vibrate");
            Assert.False(GS.Inst.isSound);
            Assert.False(GS.Inst.isMusic);
            Assert.False(GS.Inst.isVibrate);
            Assert.True(GS.Inst.BGSFX.mute);
            Assert.Contains("  Sound: off\n  Music: off\n  Vibration: off\n", Screen());

            Run("click SettingUI/music", "click SettingUI/close");
            Assert.True(GS.Inst.isMusic);
            Assert.False(GS.Inst.BGSFX.mute);
            Assert.StartsWith("== HomeUI", Screen());
        }

        [Fact]
        public void EscapeOnHomeAsksBeforeQuitting()
        {
            Run("key Escape");
            Assert.Contains("== AlertUI", Screen());
            Run("click AlertUI/no");
            Assert.DoesNotContain("AlertUI", Screen());
            Assert.False(game.quit);

            Run("click HomeUI/setting", "key Escape");
            Assert.DoesNotContain("AlertUI", Screen());

            Run("click SettingUI/close", "key Escape", "click AlertUI/yes");
            Assert.True(game.quit);
        }

        [Fact]
        public void SavedDataSurvivesARestart()
        {
            GS.Inst.usercoins = 600;
            Run("click HomeUI/skin", "click SkinUI/next", "click SkinUI/select", "click SkinUI/select", "type SkinUI/name Kim", "click SkinUI/close");
            Run("click HomeUI/setting", "click SettingUI/sound", "click SettingUI/close");
            Run("click HomeUI/challenge", "click ChallengeUI/round1", "click SelectionUI/next");
            ResultUI.Inst.ChallangeResult(true, true);
            Run("wait 1");
            Restart();

            Assert.Equal("Kim", GS.Inst.userName);
            Assert.Equal(100, GS.Inst.usercoins);
            Assert.False(GS.Inst.isSound);
            Assert.Equal(new List<string> { "0", "1" }, SkinUI.Inst.purchasedCharacter);
            Assert.Equal(1, PlayUI.Inst.soloSkinIndex);
            Assert.Equal(1, PlayUI.Inst.challengeSkinIndex);
            Assert.Equal("clear", ChallengeUI.Inst.challangeList[1]);
            Run("click HomeUI/challenge");
            Assert.Contains("[round2]\n  [round3] (disabled)", Screen());

            // A skin bought with the shop still open stays bought after a quit.
            GS.Inst.usercoins = 1000;
            Run("click ChallengeUI/close", "click HomeUI/skin", "click SkinUI/next", "click SkinUI/next", "click SkinUI/select");
            Restart();
            Assert.Equal(new List<string> { "0", "1", "2" }, SkinUI.Inst.purchasedCharacter);
            Assert.Equal(0, GS.Inst.usercoins);
        }

        [Fact]
        public void AdsShowWhereTheScreensCallThem()
        {
            Assert.Contains("Log: AdMob: banner shown at Bottom", output.ToString());
            Run("click HomeUI/challenge", "wait 1");
            Assert.Contains("Log: AdMob: banner hidden", output.ToString());
            Run("click ChallengeUI/close", "click HomeUI/skin");
            Assert.Contains("Log: AdMob: interstitial shown", output.ToString());
            Run("click SkinUI/close", "click HomeUI/single", "wait 61", "click SoloResultUI/playagain");
            Assert.Contains("Log: Facebook ad: interstitial shown", output.ToString());
        }

        [Fact]
        public void BezierCurveRunsFromFirstToLastPointAndBadHexIsWhite()
        {
            var points = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(3, 2, 0), new Vector3(4, 0, 0) };
            List<Vector3> curve = GS.Inst.AddCurve(points, 5);
            Assert.Equal(5, curve.Count);
            Assert.Equal(points[0], curve[0]);
            Assert.Equal(points[3], curve[4]);
            Assert.Equal(new Vector3(2, 1.5f, 0), curve[2]);

            Color c = GS.Inst.HexToColor("ff000080");
            Assert.Equal((1f, 0f, 0f), (c.r, c.g, c.b));
            Assert.Equal(128 / 255f, c.a);
            Assert.Equal(Color.white, GS.Inst.HexToColor("red"));
            Assert.Contains("Warning: Something Wrong with parse string to Hex !!", output.ToString());
        }
    }
}
