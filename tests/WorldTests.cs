using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void VerticalAxisWalksOrRunsAndHorizontalTurns()
    {
        StartGame();
        Transform player = Find("Player").transform;
        Animator animator = Find<Animator>("Player");
        Assert.Equal(0f, animator.GetFloat("Speed"));

        Engine.SetAxis("Vertical", 1f);
        Run(1f);
        Assert.Equal(3f, player.position.z, 2);
        Assert.Equal(0.5f, animator.GetFloat("Speed"));

        Engine.HoldKey(KeyCode.LeftShift);
        Run(1f);
        Assert.Equal(9f, player.position.z, 2);
        Assert.Equal(1f, animator.GetFloat("Speed"));

        Engine.SetAxis("Vertical", 0f);
        Engine.SetAxis("Horizontal", 1f);
        Run(0.75f);
        Assert.Equal(90f, player.rotation.eulerAngles.y, 1);
        Assert.Equal(9f, player.position.z, 2);
        Assert.Equal(0f, animator.GetFloat("Speed"));
    }
}
