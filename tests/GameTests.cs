using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void StartWaitsForTheAdThenTheFirstTapJumpsAndRunsAtSpeedFive()
    {
        Run.Game();
        Assert.False(Global.isFirst);
        Engine.Wait(0.5f);
        Assert.Equal(2, Run.Ball.position.z, 3);
        Assert.True(Run.Ui.tapTxt.activeSelf);

        Run.Tap();
        Engine.Wait(0.2f);
        Assert.False(Run.Ui.tapTxt.activeSelf);
        Assert.True(Run.Ball.position.y > 1);
        float z = Run.Ball.position.z;
        Engine.Wait(0.4f);
        Assert.Equal(2, Run.Ball.position.z - z, 1);
    }
}
