/*
 * Checks timed screen effects in the scene: the intro texts after the start transition, the shared
 * fade controller's timed fades, and the sliding credits panel whose click catcher closes it.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void IntroTextsKeepTheirTimesHoldWhilePausedAndCanBeSkipped()
    {
        TextMeshProUGUI narrative = Find<TextMeshProUGUI>("NarrativeText");
        IntroTextSequence intro = Find<IntroTextSequence>("IntroTexts");
        Click("StartButton");
        // 10.5 s after Start the intro is running but its first text is still hidden. By 16 s the
        // text shows fully.
        Run(10.5f);
        Assert.True(intro.IsPlaying());
        Assert.False(narrative.gameObject.activeSelf);
        Run(5.5f);
        Assert.True(narrative.gameObject.activeSelf);
        Assert.Equal(1f, narrative.alpha);
        Assert.Contains("Necesita una antorcha", narrative.text);

        // Escape pauses, and the text holds its alpha through 10 s of pause. After resuming, it is
        // half faded 1.25 s later and hidden by 3.25 s, when the mission text appears.
        Engine.PressKey(KeyCode.Escape);
        Run(10f);
        Assert.Equal(1f, narrative.alpha);
        Engine.PressKey(KeyCode.Escape);
        Run(1.25f);
        Assert.InRange(narrative.alpha, 0.4f, 0.6f);
        Run(2f);
        Assert.False(narrative.gameObject.activeSelf);
        Assert.True(Find("MissionText").activeSelf);

        Click("SkipIntroButton");
        Assert.False(Find("MissionText").activeSelf);
        Assert.True(intro.IsCompleted());
        Assert.False(intro.IsPlaying());
        // Once the sequence is completed, it does not start again.
        intro.StartSequence();
        Assert.False(intro.IsPlaying());
    }

    [Fact]
    public void FadesReachTheirAlphaOverTheirTime()
    {
        CanvasGroup group = Find<CanvasGroup>("FadeScreen");
        FadeController fade = FadeController.Instance;
        Assert.Equal(0f, group.alpha);
        // FadeOut with no argument is half done at 0.75 s and complete by 1.55 s, which fits a 1.5
        // s default.
        fade.FadeOut();
        Run(0.75f);
        Assert.InRange(group.alpha, 0.45f, 0.55f);
        Run(0.8f);
        Assert.Equal(1f, group.alpha);
        fade.FadeIn(0.5f);
        Run(0.55f);
        Assert.Equal(0f, group.alpha);
        fade.FadeTo(0.3f, 1f);
        Run(1.05f);
        Assert.Equal(0.3f, group.alpha);
        // A zero duration takes effect within a single frame.
        fade.FadeTo(0.8f, 0f);
        Engine.Step(1f / 60f);
        Assert.Equal(0.8f, group.alpha);
    }

    [Fact]
    public void CreditsSlideOpenAndCloseOnlyFromOutside()
    {
        CreditsMenu credits = Find<CreditsMenu>("CreditsPanel");
        RectTransform container = Find<RectTransform>("CreditsContainer");
        Assert.Contains("CREDITS", Find<TextMeshProUGUI>("CreditsText").text);
        Click("CreditsButton");
        Assert.True(credits.IsOpen());
        Assert.True(Find("ClickCatcher").activeSelf);
        Run(0.2f);
        Assert.InRange(container.anchoredPosition.x, -250f, -150f);
        // A second click on the credits button while the panel is open does not close it, and the
        // slide goes on to −400.
        Click("CreditsButton");
        Run(0.25f);
        Assert.True(credits.IsOpen());
        Assert.Equal(-400f, container.anchoredPosition.x);

        // Pointer downs on the panel's text or on the credits button leave the panel open. Only
        // the ClickCatcher closes it, and the catcher is hidden again on close.
        Engine.PointerDown(Find("CreditsText"));
        Engine.PointerDown(Find("CreditsButton"));
        Assert.True(credits.IsOpen());
        Click("ClickCatcher");
        Assert.False(credits.IsOpen());
        Assert.False(Find("ClickCatcher").activeSelf);
        Run(0.45f);
        Assert.Equal(0f, container.anchoredPosition.x);

        credits.CloseCredits();
        Assert.False(credits.IsOpen());
        credits.OpenCredits();
        Assert.True(credits.IsOpen());
    }
}
