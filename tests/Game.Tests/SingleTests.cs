/*
 * Plays single-player rounds through CommandRunner input and then inspects the game objects
 * directly. Idle moves a steady follower beside the local player, so each test decides what gets
 * collected. The tests check collection, coins at 10 per follower, the magnet button and its video
 * reward, ring placement, and how the camera and indicator grow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SingleTests : Play
    {
        static vPlayerProperty Local => HUDPlayer.Inst.playerInfo;

        // Puts an idle follower at an offset from the local player.
        static HUDFollower Idle(float x, float z, int nth = 0)
        {
            // ElementAt throws if fewer than nth + 1 followers are steady; passing a different nth
            // keeps two calls from moving the same follower.
            HUDFollower f = PlayUI.Inst.totalfollowers.Where(f => f.isSteady).ElementAt(nth);
            f.transform.position = Local.transform.position + new Vector3(x, 0, z);
            return f;
        }

        [Fact]
        public void SingleRoundGathersFollowersAndCoinsUntilTimesUp()
        {
            Run("click HomeUI/single");
            Assert.Contains("Timer: 01 : 00", Screen());
            Assert.InRange(PlayUI.Inst.totalfollowers.Count, 40 + 16, 59 + 16);
            Vector3 start = Local.transform.position, idle = PlayUI.Inst.totalfollowers[0].transform.position;

            HUDFollower f = Idle(0, 4);
            Idle(0, 6, 1);
            // A touch at y 900 and then at y 1400 drags up the screen, which must carry the player
            // more than 10 along +z with no x drift.
            Run("touch 540 900", "touch 540 1400", "wait 2");
            Assert.True(Local.transform.position.z > start.z + 10);
            Assert.Equal(start.x, Local.transform.position.x, 2);
            Assert.NotEqual(idle, PlayUI.Inst.totalfollowers[0].transform.position);
            Assert.Contains(f, Local.followerList);
            int count = Local.followerList.Count;
            Assert.Equal(count.ToString(), Local.playerFollow.text);
            // With 3 followers collected, for example, the screen shows Coins: 30 and usercoins is
            // 30.
            Assert.Contains($"Coins: {count * 10}", Screen());
            Assert.Equal(count * 10, GS.Inst.usercoins);
            Assert.Equal(Local.transform.position.x, CameraController.Inst.transform.position.x, 1);

            // The position is sampled one second after release and must not change during the
            // following second.
            Run("release", "wait 1");
            Vector3 stopped = Local.transform.position;
            Run("wait 1");
            Assert.Equal(stopped, Local.transform.position);
            Assert.Equal(Vector3.one, PlayUI.Inst._coinTxt.transform.parent.localScale);
            Assert.True((f.transform.position - Local.transform.position).magnitude < 1.5f);

            // The earlier waits total 4 seconds, so 57 more takes the round to 61 seconds, past
            // its 01 : 00 timer.
            Run("wait 57");
            Assert.Contains("== SoloResultUI\n  Title: TIME'S UP\n  Coins: " + count * 10, Screen());
            Assert.Equal(count * 10, GS.Inst.usercoins);

            GameMap map = GameMap.Inst;
            Run("click SoloResultUI/playagain");
            // Play again must build a new GameMap and reset both the timer and the follower list.
            Assert.NotSame(map, GameMap.Inst);
            Assert.Contains("Timer: 01 : 00", Screen());
            Assert.Empty(Local.followerList);
            Run("wait 61", "click SoloResultUI/back");
            Assert.StartsWith("== HomeUI", Screen());
        }

        [Fact]
        public void MagnetPullsNearFollowersThenAVideoGivesOneMore()
        {
            Run("click HomeUI/single");
            HUDFollower near = Idle(5, 0);
            Run("click PlayUI/magnet");
            Assert.False(near.isSteady);
            Assert.Contains("[magnet] magnet_video", Screen());

            // Waiting 5 seconds ends the magnet's pull, so a follower placed 5 units away stays
            // steady.
            Run("wait 5");
            near = Idle(5, 0);
            HUDFollower far = Idle(-12, 0, 1);
            Run("wait 0.1");
            Assert.True(near.isSteady);
            Run("click PlayUI/magnet");
            // The second press goes through the rewarded video, after which the button offers a
            // plain magnet again.
            Assert.Contains("Log: Unity Ads: rewarded video watched to the end", output.ToString());
            Assert.Contains("[magnet] magnet\n", Screen());

            near = Idle(5, 0);
            // The third press pulls the follower at 5 units but not the one at 12 units, and the
            // magnet button disappears.
            Run("click PlayUI/magnet");
            Assert.False(near.isSteady);
            Assert.True(far.isSteady);
            Assert.DoesNotContain("[magnet]", Screen());
        }

        [Fact]
        public void FollowerJoinsOnlyFromACircleItIsNotIn()
        {
            Run("click HomeUI/single");
            HUDFollower f = Idle(0, 1);
            Run("wait 0.1");
            Assert.Single(Local.followerList);
            // Moving the follower 30 units away and then back onto the player must not add it a
            // second time, so coins stay at 10.
            f.transform.position = Local.transform.position + new Vector3(30, 0, 0);
            Run("wait 0.02");
            f.transform.position = Local.transform.position;
            Run("wait 0.02");
            Assert.Single(Local.followerList);
            Assert.Equal(10, GS.Inst.usercoins);
        }

        [Fact]
        public void FollowersTakeTheirPlaceRingByRing()
        {
            Run("click HomeUI/single");
            var followers = PlayUI.Inst.totalfollowers.Take(22).ToList();
            foreach (HUDFollower f in followers) f.PlayerFollow(Local._playerboundary);
            var offsets = followers.Select(f => Local.getFollowerOriginalOffset(f)).ToList();

            // Expected rings: 7 followers at 0.9, 14 at 0.9 + 0.95 = 1.85, and the 22nd at 2.8.
            // Offsets rounded to hundredths must be distinct within each ring.
            Assert.All(offsets.Take(7), o => Assert.Equal(0.9f, o.magnitude, 3));
            Assert.All(offsets.Skip(7).Take(14), o => Assert.Equal(0.9f + 0.95f, o.magnitude, 3));
            Assert.Equal(0.9f + 2 * 0.95f, offsets[21].magnitude, 3);
            Assert.Equal(7, offsets.Take(7).Select(o => (Mathf.RoundToInt(o.x * 100), Mathf.RoundToInt(o.z * 100))).Distinct().Count());
            Assert.Equal(14, offsets.Skip(7).Take(14).Select(o => (Mathf.RoundToInt(o.x * 100), Mathf.RoundToInt(o.z * 100))).Distinct().Count());
            Assert.Equal(2, Local.curRadius);

            Run("wait 1");
            // With curRadius 2, the field of view becomes 70 + 4 = 74 and the indicator scale
            // becomes 2.5 + 2.8 = 5.3.
            Assert.Equal(70 + 2 * 2, CameraController.Inst.MainCamera.fieldOfView, 3);
            Assert.Equal(2.5f + 2 * 1.4f, Local._Indicator.localScale.x, 3);
        }
    }
}
