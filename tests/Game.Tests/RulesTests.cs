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
                PlayUI.Inst._killTxt.text = (hunts[round] - 1).ToString();
                Assert.False(PlayUI.Inst.isRoundClear);
                PlayUI.Inst._killTxt.text = hunts[round].ToString();
                Assert.True(PlayUI.Inst.isRoundClear);
            }
        }
    }
}
