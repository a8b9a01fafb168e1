using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeepJump.Tests
{
    public class StartTests
    {
        [Fact]
        public void SecondStartShowsTheSavedMenuAndALandingScores()
        {
            using (var run = GameRun.AtMenu())
            {
                run.Restart();
                run.Do("wait 3", "state", "tap", "wait 1", "touch collDown collTile", "wait 1", "state");

                string output = run.Output.ToString();
                Assert.Contains("canvas canvasMain", output);
                Assert.Contains("text txtCoin: \"10\"", output);
                Assert.Equal("1", GameRun.Text("txtScore"));
                Assert.Equal("1", GameRun.Text("txtLevelCurrent"));
                Assert.True(GameRun.Find<Image>("imgProgressBar").fillAmount > 0.05f);
                run.AssertNoException();
            }
        }
    }
}
