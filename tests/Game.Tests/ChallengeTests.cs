using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ChallengeTests : Play
    {
        static vPlayerProperty Local => HUDPlayer.Inst.playerInfo;
        static List<vPlayerProperty> Opponents => PlayUI.Inst._playersList.Where(p => p != null && !p.isLocalPlayer).ToList();

        void StartWith(string rounds)
        {
            File.WriteAllText(prefs, "{\"strings\":{\"challangeList\":\"" + rounds + "\",\"purchasedCharacter\":\"0,3\"},\"ints\":{}}");
            game = Player.CommandRunner.Start(prefs);
        }

        // Opens a round and picks its opponents, up to the start panel.
        void Choose(string round, params int[] cells)
        {
            Run("click HomeUI/challenge", "click ChallengeUI/" + round, "click SelectionUI/okay");
            foreach (int c in cells) Run("click ChallangePlayerUI/cell" + c);
            Run("click ChallangePlayerUI/play");
        }

        // Hands idle followers to a player, as its circle does when it gathers them.
        static void Give(vPlayerProperty p, int n)
        {
            foreach (HUDFollower f in PlayUI.Inst.totalfollowers.Where(f => f.isSteady).Take(n).ToList()) f.PlayerFollow(p._playerboundary);
        }

        // Brings one follower of the prey inside the hunter's circle.
        void Touch(vPlayerProperty hunter, vPlayerProperty prey)
        {
            prey.followerList[0].transform.position = hunter.transform.position;
            Run("wait 0.02");
        }

        // The local player loses its crowd to a bigger one.
        void Defeat(vPlayerProperty hunter)
        {
            Give(Local, 1);
            Give(hunter, Local.followerList.Count + 1 - hunter.followerList.Count);
            while (Local.followerList.Count > 0) Touch(hunter, Local);
        }

        [Fact]
        public void RoundsOpenAsClearedAndAskForTheirOpponents()
        {
            StartWith("clear,clear,unclear,unclear,unclear,unclear");
            Run("click HomeUI/challenge");
            Assert.Contains("  [round1]\n  [round2]\n  [round3] (disabled)\n", Screen());
            Run("click ChallengeUI/round2", "click SelectionUI/next");
            Assert.Contains("RoundBox: Select 5 player from list", Screen());
            Assert.Equal(3, PlayUI.Inst.challengeSkinIndex);

            Run("click SelectionUI/okay", "click ChallangePlayerUI/cell0", "click ChallangePlayerUI/cell1", "click ChallangePlayerUI/cell2", "click ChallangePlayerUI/cell4");
            Assert.DoesNotContain("[cell3]", Screen());
            Assert.Contains("[play] (disabled)", Screen());
            Run("click ChallangePlayerUI/cell5");
            Assert.Contains("[play]\n", Screen());
            Run("click ChallangePlayerUI/cell6");
            Assert.Contains("[play] (disabled)", Screen());
            Run("click ChallangePlayerUI/cell6", "click ChallangePlayerUI/play");

            Assert.Contains("HuntRule: Hunt minimum 3 player and Go Next Round - 3", Screen());
            List<vPlayerProperty> opponents = Opponents;
            Assert.Equal(new[] { 0, 1, 2, 4, 5 }, opponents.Select(o => o.skinInfo.index).OrderBy(i => i));
            Assert.All(opponents, o => Assert.Equal(PlayUI.Inst.playerClrs[o.skinInfo.index + 1], o.skinInfo.skinColor));
            Assert.All(opponents, o => Assert.Contains(o.transform.position, GameMap.Inst.oppPlayerPosRef.Select(t => t.position)));
            Assert.Equal(5, opponents.Select(o => o.playerName).Intersect(GS.Inst.roboNameList).Count());
            Assert.All(opponents, o => Assert.Equal(o.playerName, o._dirIndicator.playerName.text));

            Vector3[] before = opponents.Select(o => o.transform.position).ToArray();
            Run("wait 2");
            Assert.Equal(before, opponents.Select(o => o.transform.position));
            Run("click PlayUI/start", "wait 20");
            Assert.Contains("Timer: 00 : 40", Screen());
            Assert.All(opponents.Where(o => o != null), o => Assert.DoesNotContain(o.transform.position, before));
            Assert.Contains(opponents, o => o.followerList.Count > 0);

            var live = PlayUI.Inst._playersList.Where(p => p != null).ToList();
            var top = PlayUI.Inst.userNameList.Select(t => live.First(p => p.playerName == t.text).followerList.Count).ToList();
            Assert.Equal(live.Max(p => p.followerList.Count), top[0]);
            Assert.True(top[0] >= top[1] && top[1] >= top[2]);
        }

        [Fact]
        public void BiggerCrowdTakesFollowersAndEliminatesTheSmaller()
        {
            Choose("round1", 1, 2, 3, 4, 5, 6);
            vPlayerProperty a = Opponents[0], b = Opponents[1];
            Give(Local, 5);
            Give(b, 10);
            HUDFollower theirs = b.followerList[0];
            Touch(Local, b);
            Assert.Contains(theirs, b.followerList);
            Assert.DoesNotContain(theirs, Local.followerList);

            while (a.followerList.Count < 1) Give(a, 1);
            int mine = Local.followerList.Count;
            HUDFollower stray = PlayUI.Inst.totalfollowers.First(f => f.isSteady);
            stray.transform.position = a.transform.position;
            Touch(Local, a);
            Assert.Contains($"Toast: Guest007 Eliminate {a.playerName}", output.ToString());
            Assert.Equal(mine + 1, Local.followerList.Count);
            Assert.Equal(1, Local.huntCount);
            Assert.Contains("Hunts: 1", Screen());
            Assert.True(stray.isSteady);
            Run("wait 1.1");
            Assert.True(a == null);
            Assert.True(a._dirIndicator == null);

            Defeat(b);
            Assert.Contains($"Toast: {b.playerName} Eliminate Guest007", output.ToString());
            Assert.Equal(1, b.huntCount);
            Assert.Contains("== ResultUI\n  Title: Defeated\n", Screen());
            Assert.Contains("[playagain]", Screen());
            Assert.DoesNotContain("[nextround]", Screen());
            Run("wait 61");
            Assert.Contains("Title: Defeated", Screen());
        }

        [Fact]
        public void ClearingARoundOpensAndSavesTheNext()
        {
            StartWith("clear,clear,clear,clear,clear,unclear");
            Choose("round5", 1, 2, 3);
            Assert.Contains("HuntRule: Hunt minimum 1 player and Go Final", Screen());
            vPlayerProperty a = Opponents[0];
            Give(Local, 40);
            Give(a, 1);
            Touch(Local, a);
            Run("click PlayUI/start", "wait 61");

            string result = Screen();
            Assert.Contains("== ResultUI\n  Title: TIME'S UP\n", result);
            Assert.Contains("Rank: 1\n", result);
            Assert.Contains($"Hunts: {Local.huntCount}\n", result);
            Assert.Contains("[nextround]", result);
            Assert.DoesNotContain("[playagain]", result);
            Assert.Equal("clear", ChallengeUI.Inst.challangeList[5]);
            Assert.Equal(2, PlayUI.Inst.oppTotalPlayer);

            Run("click ResultUI/nextround");
            Assert.Contains("HuntRule: Hunt minimum 1 player and Collect more coins!", Screen());
            Assert.Equal(2, Opponents.Count);

            // An eliminated player leaves the score card at once; with two players left, its third row is empty.
            vPlayerProperty b = Opponents[0], c = Opponents[1];
            Give(Local, 5);
            Give(b, 1);
            Touch(Local, b);
            Assert.Equal(new[] { "Guest007", c.playerName, "" }, PlayUI.Inst.userNameList.Select(t => t.text));

            Restart();
            Run("click HomeUI/challenge");
            Assert.Contains("  [round6]\n", Screen());
        }

        [Fact]
        public void ResultVideosGiveTimeOrASpinPrizeAndNeedInternet()
        {
            Choose("round1", 1, 2, 3, 4, 5, 6);
            Defeat(Opponents[0]);
            var seen = new HashSet<string>();
            for (int i = 0; i < 10 && seen.Count < 2; i++)
            {
                string video = Screen().Contains("[watch]") ? "watch" : "free";
                seen.Add(video);
                Application.internetReachability = NetworkReachability.NotReachable;
                Run("click ResultUI/" + video);
                Assert.Contains("Toast: Please connect to internet!", output.ToString());
                Assert.Contains($"[{video}]", Screen());

                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                Run("click ResultUI/" + video);
                Assert.DoesNotContain($"[{video}]", Screen());
                if (video == "free") Assert.Contains("SpinPrize(Clone): spin the wheel for a prize", Screen());
                Run("click ResultUI/playagain", "click PlayUI/start");
                Assert.Contains(video == "watch" ? "Timer: 01 : 30" : "Timer: 01 : 00", Screen());
                Defeat(Opponents[0]);
            }
            Assert.Equal(2, seen.Count);
        }
    }
}
