/*
 * Checks round rules and map generation. One test walks rounds 0 to 5, checking the opponent count
 * for each round and that the kill text clears the round at the hunt target but not one below it.
 * The other regenerates the map ten times and expects every background clip and the last opponent
 * start position to turn up.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RulesTests : Play
    {
        [Fact]
        public void EachRoundWantsFewerOpponentsAndItsOwnHunts()
        {
            int[] opponents = { 6, 5, 4, 4, 3, 2 };
            int[] hunts = { 4, 3, 3, 2, 1, 1 };
            for (int round = 0; round < 6; round++)
            {
                Assert.Equal(opponents[round], GS.getTargetTotalPlayer(round));
                ChallengeUI.Inst.RoundNumber = round;
                // For round 3, for example, a kill text of "1" must not clear the round and "2"
                // must clear it.
                PlayUI.Inst._killTxt.text = (hunts[round] - 1).ToString();
                Assert.False(PlayUI.Inst.isRoundClear);
                PlayUI.Inst._killTxt.text = hunts[round].ToString();
                Assert.True(PlayUI.Inst.isRoundClear);
            }
        }

        [Fact]
        public void NewMapsDrawEveryBackgroundClipAndStartPoint()
        {
            var clips = new HashSet<AudioClip>();
            bool lastStartDrawn = false;
            for (int i = 0; i < 10; i++)
            {
                GS.Inst.MapGenerate();
                clips.Add(GS.Inst.BGSFX.clip);
                Vector3 last = GameMap.Inst.oppPlayerPosRef[GameMap.Inst.oppPlayerPosRef.Count - 1].position;
                // getRoboPosition is read six times for each map, so the last start point counts
                // as drawn if any one of those reads returns it.
                for (int k = 0; k < 6; k++) lastStartDrawn |= GameMap.Inst.getRoboPosition == last;
                Run("wait 0.02");
            }
            Assert.Equal(GS.Inst._BgClips.Length, clips.Count);
            Assert.True(lastStartDrawn);
        }
    }
}
