/*
 * Walks the menu flow in the scene: starting the game behind the fade, returning to the menu,
 * quitting, restarting, pausing with Escape and locking controls. Each test reads the outcome from
 * several places at once: fade alpha, Cinemachine priorities, canvas activity, cursor state, and
 * the player and listener components. Check times are picked just before and just after the steps
 * of the start transition that StartGame waits through.
 */
using Cinemachine;
using UnityEngine;
using Xunit;

public class MenuFlowTests : SceneTest
{
    [Fact]
    public void StartGameSwitchesToGameplayBehindTheFade()
    {
        CanvasGroup fade = Find<CanvasGroup>("FadeScreen");
        Click("StartButton");
        // At 1.5 s the 3 s fade-out is about half done and the menu camera still has its priority,
        // so nothing switches before the screen is black.
        Run(1.5f);
        Assert.InRange(fade.alpha, 0.45f, 0.55f);
        Assert.Equal(10, Find<CinemachineVirtualCamera>("MenuCamera").Priority);

        // A second click during the transition must not log the transition message again, so a new
        // start is refused while one runs.
        string log = Log(() => Click("StartButton"));
        Assert.DoesNotContain("Transición", log);

        // At 3.1 s the screen is black and the switch to gameplay is done, yet the player stays
        // disabled until the fade back in and the control delay end.
        Run(1.6f);
        Assert.Equal(1f, fade.alpha);
        Assert.Equal(0, Find<CinemachineVirtualCamera>("MenuCamera").Priority);
        Assert.Equal(10, Find<CinemachineFreeLook>("FreeLookCamera").Priority);
        Assert.False(Find("MenuCanvas").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Assert.True(Find<AudioListenerManager>("AudioListenerManager").IsGameMode);
        Assert.False(Find<PlayerMovement_v1>("Player").enabled);

        Run(5f);
        Assert.Equal(0f, fade.alpha);
        Assert.False(Find<AudioSource>("MenuMusic").isPlaying);
        Assert.True(Find<PlayerMovement_v1>("Player").enabled);
    }

    [Fact]
    public void ReturnToMenuRestoresTheMenuAndItsMusic()
    {
        MenuManager menu = Find<MenuManager>("MenuManager");
        // Called while the menu is already showing, the return leaves the screen clear after 3.5
        // s.
        menu.ReturnToMenu();
        Run(3.5f);
        Assert.Equal(0f, Find<CanvasGroup>("FadeScreen").alpha);

        StartGame();
        menu.ReturnToMenu();
        Run(3.1f);
        Assert.Equal(1f, Find<CanvasGroup>("FadeScreen").alpha);
        Assert.Equal(10, Find<CinemachineVirtualCamera>("MenuCamera").Priority);
        Assert.Equal(0, Find<CinemachineFreeLook>("FreeLookCamera").Priority);
        Assert.True(Find("MenuCanvas").activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Assert.False(Find<PlayerMovement_v1>("Player").enabled);
        Assert.False(Find<AudioListenerManager>("AudioListenerManager").IsGameMode);
        // While the screen is black, the listener is moved onto the menu camera.
        Assert.Equal(Find("MenuCamera").transform.position, Find("AudioListenerManager").transform.position);
        // The music plays again 1.1 s after the black screen, and the fade has cleared 7.2 s after
        // the call.
        Run(1.1f);
        Assert.True(Find<AudioSource>("MenuMusic").isPlaying);
        Run(3f);
        Assert.Equal(0f, Find<CanvasGroup>("FadeScreen").alpha);
        Assert.False(menu.IsGameActive());
    }

    [Fact]
    public void EveryQuitButtonQuitsAndThePauseQuitRestoresControls()
    {
        int quits = 0;
        // Counts quits through Application.quitting. Each of the three menu buttons adds one.
        Application.quitting += () => quits++;
        Click("QuitButton");
        Click("GameQuitButton");
        Click("AppQuitButton");
        Assert.Equal(3, quits);

        StartGame();
        Engine.PressKey(KeyCode.Escape);
        Run(0.2f);
        // Quitting from the pause panel also gives back movement and the camera speeds of 80 and
        // 0.2 that pausing had set to 0.
        Click("PauseQuitGameButton");
        Assert.Equal(4, quits);
        Assert.True(Find<PlayerMovement_v1>("Player").enabled);
        Assert.Equal(80f, Find<CinemachineFreeLook>("FreeLookCamera").m_XAxis.m_MaxSpeed);
        Assert.Equal(0.2f, Find<CinemachineFreeLook>("FreeLookCamera").m_YAxis.m_MaxSpeed);
    }

    [Fact]
    public void RestartRebuildsTheSceneAndKeepsOneFadeController()
    {
        GameObject player = Find("Player");
        GameObject fade = Find("FadeScreen");
        Click("RestartButton");
        // A destroyed object tests false. These checks show that one step after the click the old
        // player is gone, while the FadeScreen object lives on across the reload and its
        // FadeController stays the only one and the Instance.
        Engine.Step(1f / 60f);
        Assert.False(player);
        Assert.True(Find("Player"));
        Assert.Same(fade, Find("FadeScreen"));
        Assert.Single(Object.FindObjectsOfType<FadeController>());
        Assert.Same(fade.GetComponent<FadeController>(), FadeController.Instance);

        player = Find("Player");
        // Restarting by name destroys the old player without waiting for a step.
        Click("RestartByNameButton");
        Assert.False(player);

        player = Find("Player");
        // An empty scene name only logs a warning, and the current scene stays.
        string log = Log(() => Find<GameManager>("GameManager").RestartGameByName(""));
        Assert.Contains("Warning:", log);
        Assert.True(player);
    }

    [Fact]
    public void EscapePausesAndResumesOnlyInGameplay()
    {
        CanvasGroup panel = Find<CanvasGroup>("PausePanel");
        CinemachineFreeLook freeLook = Find<CinemachineFreeLook>("FreeLookCamera");
        Assert.Equal("Mouse X", freeLook.m_XAxis.m_InputAxisName);
        Assert.Equal("Mouse Y", freeLook.m_YAxis.m_InputAxisName);
        Assert.True(freeLook.m_YAxis.m_InvertInput);
        Engine.PressKey(KeyCode.Escape);
        Run(0.2f);
        Assert.Equal(0f, panel.alpha);

        StartGame();
        // Hovering first raises the resume button's glow, so the later check shows that pausing
        // resets it to 0.
        Engine.PointerEnter(Find("ResumeButton"));
        Run(0.5f);
        Engine.PressKey(KeyCode.Escape);
        Run(0.2f);
        Assert.Equal(1f, panel.alpha);
        Assert.True(panel.interactable);
        Assert.True(panel.blocksRaycasts);
        Assert.Equal(1f, Find<CanvasGroup>("VolumePanel").alpha);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        Assert.False(Find<PlayerMovement_v1>("Player").enabled);
        // Pausing zeroes both free-look speeds, so the mouse no longer turns the camera.
        Assert.Equal(0f, freeLook.m_XAxis.m_MaxSpeed);
        Assert.Equal(0f, freeLook.m_YAxis.m_MaxSpeed);
        Assert.Equal(0f, Find<TMPro.TextMeshProUGUI>("ResumeButton").fontMaterial.GetFloat("_GlowPower"));

        Click("ResumeButton");
        Assert.Equal(0f, panel.alpha);
        Assert.False(panel.blocksRaycasts);
        Assert.Equal(0f, Find<CanvasGroup>("VolumePanel").alpha);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(Find<PlayerMovement_v1>("Player").enabled);
        Assert.Equal(80f, freeLook.m_XAxis.m_MaxSpeed);
        Assert.Equal(0.2f, freeLook.m_YAxis.m_MaxSpeed);
    }

    [Fact]
    public void AKeyAndAClickInTheSameMomentToggleThePauseOnce()
    {
        StartGame();
        Engine.PressKey(KeyCode.Escape);
        // A click 0.05 s after the key leaves the game paused, while a click 0.15 s after it
        // unpauses. So a key and a click landing close together count as one toggle.
        Run(0.05f);
        Click("ResumeButton");
        Assert.True(Find<PauseMenuManager>("PausePanel").IsPaused());
        Run(0.1f);
        Click("ResumeButton");
        Assert.False(Find<PauseMenuManager>("PausePanel").IsPaused());
    }

    [Fact]
    public void QuitToMenuHidesThePausePanelAndReturnsToTheMenu()
    {
        StartGame();
        Engine.PressKey(KeyCode.Escape);
        Run(0.2f);
        // The panel, the pause state and the controls are restored at once, before the 3 s fade to
        // the menu ends.
        Click("QuitToMenuButton");
        CanvasGroup panel = Find<CanvasGroup>("PausePanel");
        Assert.Equal(0f, panel.alpha);
        Assert.False(panel.interactable);
        Assert.False(panel.blocksRaycasts);
        Assert.Equal(0f, Find<CanvasGroup>("VolumePanel").alpha);
        Assert.False(Find<PauseMenuManager>("PausePanel").IsPaused());
        Assert.True(Find<PlayerMovement_v1>("Player").enabled);
        Assert.Equal(80f, Find<CinemachineFreeLook>("FreeLookCamera").m_XAxis.m_MaxSpeed);
        Run(3.1f);
        Assert.True(Find("MenuCanvas").activeSelf);
        Assert.False(Find<MenuManager>("MenuManager").IsGameActive());
    }

    [Fact]
    public void ReturnToMenuDuringTheStartTransitionIsIgnored()
    {
        Click("StartButton");
        // At 3.5 s the screen is black and the switch is done, yet a return to the menu is still
        // ignored because the transition has not finished.
        Run(3.5f);
        Find<MenuManager>("MenuManager").ReturnToMenu();
        Run(5f);
        Assert.True(Find<MenuManager>("MenuManager").IsGameActive());
        Assert.False(Find("MenuCanvas").activeSelf);
    }

    [Fact]
    public void ControlsAreLockedOnTheMenuAndOnDemand()
    {
        Assert.False(Find("CameraSwitcher").activeSelf);
        Assert.False(Find<PlayerMovement_v1>("Player").enabled);
        Click("StartButton");
        // At 3.1 s, with the switch done, camera switching and movement are still off. They come
        // on only after the whole transition.
        Run(3.1f);
        Assert.False(Find("CameraSwitcher").activeSelf);
        Assert.False(Find<PlayerMovement_v1>("Player").enabled);
        Run(5f);
        Assert.True(Find("CameraSwitcher").activeSelf);
        Assert.True(Find<PlayerMovement_v1>("Player").enabled);

        Click("BlockButton");
        Assert.False(Find("CameraSwitcher").activeSelf);
        Assert.False(Find<PlayerMovement_v1>("Player").enabled);
        Click("UnblockButton");
        Assert.True(Find("CameraSwitcher").activeSelf);
        Assert.True(Find<PlayerMovement_v1>("Player").enabled);
    }
}
