/*
 * Checks the menu music controller and the volume panel in the scene built for each test. The
 * music tests cover the delayed fade-in, the fade or cut on stop, and the flags that decide
 * whether music stops on game start or resumes on return to the menu. The slider tests drive
 * sliders or panel methods and read the mixer back through Mixer, so each case checks both the
 * slider and the decibel side. Each slider value from 0 to 1 used here pairs with decibels = 100 ×
 * value − 80, for example 0.3 with −50.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class AudioSettingsTests : SceneTest
{
    /// <summary>
    /// Reads an exposed parameter, in decibels, from the mixer held by the VolumePanel's
    /// VolumeControl.
    /// </summary>
    private static float Mixer(string parameter)
    {
        Find<VolumeControl>("VolumePanel").audioMixer.GetFloat(parameter, out float value);
        return value;
    }

    [Fact]
    public void MenuMusicWaitsFadesInAndStops()
    {
        AudioSource source = Find<AudioSource>("MenuMusic");
        MenuMusicController music = Find<MenuMusicController>("MenuMusic");
        Assert.True(source.loop);
        Assert.False(source.playOnAwake);
        Assert.Equal(0f, source.spatialBlend);
        // After 0.9 s nothing plays. By 2.0 s the music plays at about 0.4, and by 3.1 s it sits
        // at 0.8. That fits a wait of about 1 s, then a 2 s rise to 0.8, which is half way (0.4)
        // after 1 s of rising.
        Run(0.9f);
        Assert.False(source.isPlaying);
        Assert.Equal(0f, source.volume);
        Run(1.1f);
        Assert.True(source.isPlaying);
        Assert.InRange(source.volume, 0.35f, 0.45f);
        Run(1.1f);
        Assert.Equal(0.8f, source.volume);
        music.SetVolume(2f);
        Assert.Equal(1f, source.volume);

        AudioClip clip = new AudioClip();
        // Changing the clip stops playback, and playback starts again within 2.1 s, so the
        // wait-and-fade cycle restarts.
        music.SetClip(clip);
        Assert.Same(clip, source.clip);
        Assert.False(source.isPlaying);
        Run(2.1f);
        Assert.True(source.isPlaying);

        // The default stop fades out: the music is still playing 0.75 s in, and it has stopped at
        // volume 0 by 1.55 s.
        music.StopMusic();
        Run(0.75f);
        Assert.True(source.isPlaying);
        Run(0.8f);
        Assert.False(source.isPlaying);
        Assert.Equal(0f, source.volume);
        Assert.False(music.IsPlaying());
    }

    [Fact]
    public void MenuMusicFollowsItsFlagsAndCuts()
    {
        MenuMusicController music = Find<MenuMusicController>("MenuMusic");
        AudioSource source = Find<AudioSource>("MenuMusic");
        Run(0.5f);
        // Passing false cuts the music at once instead of fading, as the check right after the
        // second such call shows.
        music.StopMusic(false);
        Run(3f);
        Assert.False(source.isPlaying);
        Assert.Equal(0f, source.volume);
        music.StartMusic();
        Run(3.1f);
        // Engine.SetField writes the field by name, so the test can flip options the scene has
        // set.
        Engine.SetField(music, "stopOnGameStart", false);
        music.OnGameStart();
        Run(2f);
        Assert.True(Find<AudioSource>("MenuMusic").isPlaying);
        music.StopMusic(false);
        Assert.False(Find<AudioSource>("MenuMusic").isPlaying);
        Engine.SetField(music, "resumeOnMenuReturn", false);
        music.OnReturnToMenu();
        Assert.False(music.IsPlaying());
    }

    [Fact]
    public void MenuMusicWithoutAClipWarnsAndPlaysNothing()
    {
        Engine.Reset();
        // The source gets no clip, so after the start delay the controller warns instead of
        // playing.
        GameObject go = new GameObject("Music");
        AudioSource source = go.AddComponent<AudioSource>();
        go.AddComponent<MenuMusicController>();
        string log = Log(() => Engine.Run(2f));
        Assert.Contains("Warning:", log);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void SlidersReadTheMixerAndWriteDecibels()
    {
        Assert.Equal(0.8f, Find<Slider>("Slider_Master").value, 4);
        Assert.Equal(0.7f, Find<Slider>("Slider_Ambient").value, 4);
        Assert.Equal(0.6f, Find<Slider>("Slider_FX").value, 4);
        Assert.Equal(0.5f, Find<Slider>("Slider_Music").value, 4);
        Find<Slider>("Slider_FX").value = 0.3f;
        Assert.Equal(-50f, Mixer("FXVolume"), 3);
        Find<Slider>("Slider_Music").value = 1f;
        Assert.Equal(20f, Mixer("MusicVolume"), 3);
        // 1.5 is outside the slider range and lands on the 1.0 value of 20 dB, so the input is
        // capped.
        Find<VolumeControl>("VolumePanel").SetVolume("MasterVolume", 1.5f);
        Assert.Equal(20f, Mixer("MasterVolume"));
    }

    [Fact]
    public void AnUnexposedParameterFallsBackToHalfAndNoMixerStopsSetup()
    {
        Engine.Reset();
        VolumeControl volume = new GameObject("Volume").AddComponent<VolumeControl>();
        // Only MasterVolume is exposed, at 0 dB. The master slider reads 0.8 by the map above. The
        // music parameter is missing, so the panel logs a warning and sets that slider to 0.5.
        volume.audioMixer = new AudioMixer(("MasterVolume", 0f));
        volume.sliderMaster = new GameObject("Master").AddComponent<Slider>();
        volume.sliderMusic = new GameObject("Music").AddComponent<Slider>();
        string log = Log(() => Engine.Step(1f / 60f));
        Assert.Contains("Warning:", log);
        Assert.Equal(0.5f, volume.sliderMusic.value);
        Assert.Equal(0.8f, volume.sliderMaster.value, 4);

        // With no mixer at all, this second panel logs an error and its slider keeps the Slider
        // default of 0.
        VolumeControl noMixer = new GameObject("NoMixer").AddComponent<VolumeControl>();
        noMixer.sliderMaster = new GameObject("Other").AddComponent<Slider>();
        log = Log(() => Engine.Step(1f / 60f));
        Assert.Contains("Error:", log);
        Assert.Equal(0f, noMixer.sliderMaster.value);
    }

    [Fact]
    public void SliderInfoShowsLabelPercentMarkerAndResets()
    {
        Assert.Equal("MASTER", Find<Text>("MasterLabel").text);
        Assert.Equal("CHARACTER", Find<Text>("CharacterLabel").text);
        Assert.Equal("100%", Find<Text>("MasterValue").text);
        // The default markers fit x = 200 × default − 100: master 0.8 gives 60 and FX 0.6 gives
        // 20.
        Assert.Equal(60f, Find<RectTransform>("MasterDefault").anchoredPosition.x, 3);
        Assert.Equal(20f, Find<RectTransform>("FXDefault").anchoredPosition.x, 3);

        // The percent is relative to the default: 0.2 / 0.8 = 25%, and the default itself shows
        // 100%.
        Find<Slider>("Slider_Master").value = 0.2f;
        Assert.Equal("25%", Find<Text>("MasterValue").text);
        Click("MasterReset");
        Assert.Equal(0.8f, Find<Slider>("Slider_Master").value, 4);
        Assert.Equal("100%", Find<Text>("MasterValue").text);
        Assert.Equal(0f, Mixer("MasterVolume"), 3);
    }

    [Fact]
    public void OriginalMixPutsSlidersAndMixerBackToTheirDefaults()
    {
        Find<Slider>("Slider_Ambient").value = 0.1f;
        Find<Slider>("Slider_Music").value = 0.9f;
        // Writing the mixer directly shows that the button resets the mixer too, not only the
        // sliders.
        Find<VolumeControl>("VolumePanel").audioMixer.SetFloat("MasterVolume", 10f);
        Click("OriginalMixButton");
        Assert.Equal(0.7f, Find<Slider>("Slider_Ambient").value, 4);
        Assert.Equal(0.5f, Find<Slider>("Slider_Music").value, 4);
        Assert.Equal(-10f, Mixer("AmbientVolume"), 3);
        Assert.Equal(-30f, Mixer("MusicVolume"), 3);
        Assert.Equal(0f, Mixer("MasterVolume"), 3);
    }

    [Fact]
    public void ResetSlidersPutsThemBackToTheirValuesInAwake()
    {
        Find<Slider>("Slider_FX").value = 0.1f;
        // The button sets all five sliders to 0.75, which the map turns into −5 dB on the master.
        Click("ResetSlidersButton");
        foreach (string channel in new[] { "Master", "Ambient", "FX", "Character", "Music" })
            Assert.Equal(0.75f, Find<Slider>("Slider_" + channel).value);
        Assert.Equal(-5f, Mixer("MasterVolume"), 3);
    }
}
