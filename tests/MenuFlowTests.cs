using Cinemachine;
using UnityEngine;
using Xunit;

public class MenuFlowTests : SceneTest
{
    [Fact]
    public void StartGameSwitchesToGameplayBehindTheFade()
    {
        CanvasGroup fade = Find<CanvasGroup>("FadeScreen");
        PlayerMovement_v1 movement = Find<PlayerMovement_v1>("Player");
        Click("StartButton");
        Run(1.5f);
        Assert.InRange(fade.alpha, 0.45f, 0.55f);
        Assert.Equal(10, Find<CinemachineVirtualCamera>("MenuCamera").Priority);

        string log = Log(() => Click("StartButton"));
        Assert.DoesNotContain("Transición", log);

        Run(1.6f);
        Assert.Equal(1f, fade.alpha);
        Assert.Equal(0, Find<CinemachineVirtualCamera>("MenuCamera").Priority);
        Assert.Equal(10, Find<CinemachineFreeLook>("FreeLookCamera").Priority);
        Assert.False(Find("MenuCanvas").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Assert.True(Find<AudioListenerManager>("AudioListenerManager").IsGameMode);

        Run(5f);
        Assert.Equal(0f, fade.alpha);
        Assert.False(Find<AudioSource>("MenuMusic").isPlaying);
        Assert.True(movement.enabled);
    }
}
