/*
 * Drives the player, cameras, audio listener, boat, audio zones, music launcher and flickering
 * lights in the scene, mostly after StartGame has handed control to the player. Inputs come from
 * Engine's axis, key and trigger calls. Results are read from transforms, Cinemachine priorities,
 * AudioSource volumes and Light values after a measured run of frames.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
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
        // Walking covers 3 units in 1 s and sets Speed to 0.5. With Shift held the player covers 6
        // more (3 to 9) at Speed 1.
        Run(1f);
        Assert.Equal(3f, player.position.z, 2);
        Assert.Equal(0.5f, animator.GetFloat("Speed"));

        Engine.HoldKey(KeyCode.LeftShift);
        Run(1f);
        Assert.Equal(9f, player.position.z, 2);
        Assert.Equal(1f, animator.GetFloat("Speed"));

        // Backward input with Shift still held moves the player back at walking pace, 9 to 6, with
        // Speed 0.5, so running applies only going forward.
        Engine.SetAxis("Vertical", -1f);
        Run(1f);
        Assert.Equal(6f, player.position.z, 2);
        Assert.Equal(0.5f, animator.GetFloat("Speed"));

        Engine.SetAxis("Vertical", 0f);
        // Turning alone reaches 90° in 0.75 s, which is 120° per second, without moving the player
        // or setting Speed.
        Engine.SetAxis("Horizontal", 1f);
        Run(0.75f);
        Assert.Equal(90f, player.rotation.eulerAngles.y, 1);
        Assert.Equal(6f, player.position.z, 2);
        Assert.Equal(0f, animator.GetFloat("Speed"));
    }

    [Fact]
    public void HoldingControlAimsAndReleasingGivesTheCameraBack()
    {
        StartGame();
        Engine.HoldKey(KeyCode.LeftControl);
        Run(0.1f);
        Assert.Equal(10, Find<CinemachineVirtualCamera>("AimCamera").Priority);
        Assert.Equal(0, Find<CinemachineFreeLook>("FreeLookCamera").Priority);
        Engine.ReleaseKey(KeyCode.LeftControl);
        Run(0.1f);
        Assert.Equal(0, Find<CinemachineVirtualCamera>("AimCamera").Priority);
        Assert.Equal(10, Find<CinemachineFreeLook>("FreeLookCamera").Priority);
    }

    [Fact]
    public void TheListenerFollowsTheMenuCameraThenThePlayer()
    {
        Transform listener = Find("AudioListenerManager").transform;
        // The scene has one AudioListener, on the manager object, not on the menu camera. The
        // manager moves that object to follow its target.
        Assert.Null(Find("MenuCamera").GetComponent<AudioListener>());
        Assert.Single(Object.FindObjectsOfType<AudioListener>());
        Assert.NotNull(listener.GetComponent<AudioListener>());
        Assert.Equal(Find("MenuCamera").transform.position, listener.position);

        StartGame();
        Engine.SetAxis("Vertical", 1f);
        Run(1f);
        Assert.Equal(Find("Player").transform.position, listener.position);

        Transform other = Find("Lamp").transform;
        other.position = new Vector3(4f, 0f, 4f);
        // SetGirlyTarget moves the listener onto the new target at once, without waiting for a
        // frame.
        Find<AudioListenerManager>("AudioListenerManager").SetGirlyTarget(other);
        Assert.Equal(other.position, listener.position);
    }

    [Fact]
    public void TheMenuMusicIsBoostedOnTheMenuOnlyAndNeverTwice()
    {
        // A minimal scene: a virtual camera and an AudioSource at 0.6 on a Canvas object. On the
        // first frame the manager raises it by half to 0.9, game mode puts 0.6 back, and two
        // menu-mode calls still give 0.9, not 0.6 × 1.5 × 1.5 = 1.35.
        Engine.Reset();
        new GameObject("Camera").AddComponent<CinemachineVirtualCamera>();
        AudioSource music = new GameObject("Canvas").AddComponent<Canvas>().gameObject.AddComponent<AudioSource>();
        music.volume = 0.6f;
        AudioListenerManager manager = new GameObject("Listener").AddComponent<AudioListenerManager>();
        Engine.Step(1f / 60f);
        Assert.Equal(0.9f, music.volume, 4);
        manager.SetGameMode();
        Assert.Equal(0.6f, music.volume, 4);
        manager.SetMenuMode();
        manager.SetMenuMode();
        Assert.Equal(0.9f, music.volume, 4);
    }

    [Fact]
    public void TheBoatFerriesThePlayerToTheIsletAndAfterThePedestalToTheRocks()
    {
        GameObject boat = Find("Boat");
        Transform player = Find("Player").transform;
        CharacterController controller = Find<CharacterController>("Player");
        Engine.TriggerEnter(boat, controller);
        // The player is parented to the boat between 2.9 and 3.1 s after entering, and the
        // character controller is off for the trip. By 8.6 s the boat is at the islet and both are
        // undone.
        Run(2.9f);
        Assert.Null(player.parent);
        Run(0.2f);
        Assert.Same(boat.transform, player.parent);
        Assert.False(controller.enabled);
        Run(5.5f);
        Assert.Equal(Find("Islet").transform.position, boat.transform.position);
        Assert.Null(player.parent);
        Assert.True(controller.enabled);

        // At the islet, before the pedestal, entering the boat does nothing for 4 s.
        Engine.TriggerEnter(boat, controller);
        Run(4f);
        Assert.Null(player.parent);
        Assert.Equal(Find("Islet").transform.position, boat.transform.position);

        // The pedestal hands the torch to the player. After that the boat boards the player within
        // 3.1 s and reaches the rocks within 13.1 s.
        Engine.TriggerEnter(Find("Pedestal"), controller);
        Assert.True(Find("PlayerTorch").activeSelf);
        Assert.False(Find("PedestalTorch").activeSelf);
        Engine.TriggerEnter(boat, controller);
        Run(3.1f);
        Assert.Same(boat.transform, player.parent);
        Run(10f);
        Assert.Equal(Find("Rocks").transform.position, boat.transform.position);
        Assert.Null(player.parent);
    }

    [Fact]
    public void ThePlayerFadesTheForestSoundInAndOut()
    {
        AudioSource sound = Find<AudioSource>("ForestZone");
        Assert.True(sound.isPlaying);
        Assert.True(sound.loop);
        Assert.Equal(0f, sound.volume);
        // Only the player changes the forest sound. The boat's entry leaves it at 0.
        Engine.TriggerEnter(Find("ForestZone"), Find<Collider>("Boat"));
        Run(2f);
        Assert.Equal(0f, sound.volume);

        Engine.TriggerEnter(Find("ForestZone"), Find<Collider>("Player"));
        // The numbers fit fades of 1.5 s. Going from 0 to 0.7, the sound is at 0.35 after 0.75 s.
        // Fading out from 0.35 halves it in 0.75 s and reaches 0 by 1.55 s.
        Run(0.75f);
        Assert.InRange(sound.volume, 0.3f, 0.4f);
        Engine.TriggerExit(Find("ForestZone"), Find<Collider>("Player"));
        Run(0.75f);
        Assert.InRange(sound.volume, 0.15f, 0.2f);
        Run(0.8f);
        Assert.Equal(0f, sound.volume);
        Engine.TriggerEnter(Find("ForestZone"), Find<Collider>("Player"));
        Run(1.6f);
        Assert.Equal(0.7f, sound.volume, 4);
    }

    [Fact]
    public void TheBoatFadesTheLakeMusicInAndOut()
    {
        AudioSource music = Find<AudioSource>("LakeZone");
        Assert.True(music.isPlaying);
        Engine.TriggerEnter(Find("LakeZone"), Find<Collider>("Player"));
        Run(2f);
        Assert.Equal(0f, music.volume);

        // The lake zone answers only to the boat, fading to 0.6 and back to 0 within 1.6 s each
        // way.
        Engine.TriggerEnter(Find("LakeZone"), Find<Collider>("Boat"));
        Run(1.6f);
        Assert.Equal(0.6f, music.volume, 4);
        Engine.TriggerExit(Find("LakeZone"), Find<Collider>("Boat"));
        Run(1.6f);
        Assert.Equal(0f, music.volume);
    }

    [Fact]
    public void TheLauncherPlaysOnceForThePlayerOrItsChild()
    {
        AudioSource music = Find<AudioSource>("MusicLauncher");
        Engine.TriggerEnter(Find("MusicLauncher"), Find<Collider>("Boat"));
        Assert.False(music.isPlaying);
        // Entry by PlayerTorch starts the music and the boat's entry does not. With the default
        // settings the music plays unlooped, and a later entry does not replay it even after Stop.
        Engine.TriggerEnter(Find("MusicLauncher"), Find<Collider>("PlayerTorch"));
        Assert.True(music.isPlaying);
        Assert.False(music.loop);
        music.Stop();
        Engine.TriggerEnter(Find("MusicLauncher"), Find<Collider>("Player"));
        Assert.False(music.isPlaying);

        MusicLauncher launcher = Find<MusicLauncher>("MusicLauncher");
        launcher.playOnlyOnce = false;
        launcher.loop = true;
        Engine.TriggerEnter(Find("MusicLauncher"), Find<Collider>("Player"));
        Assert.True(music.isPlaying);
        Assert.True(music.loop);
    }

    [Fact]
    public void AMissingSourceDoesNotUseUpTheLaunchersOnePlay()
    {
        MusicLauncher launcher = Find<MusicLauncher>("MusicLauncher");
        AudioSource music = launcher.musicSource;
        // A null musicSource on entry plays nothing, and the next entry with the source back still
        // plays, so only a real play counts against playOnlyOnce.
        launcher.musicSource = null;
        Engine.TriggerEnter(Find("MusicLauncher"), Find<Collider>("Player"));
        launcher.musicSource = music;
        Engine.TriggerEnter(Find("MusicLauncher"), Find<Collider>("Player"));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void TheFireEasesBetweenRandomTargetsAroundItsStart()
    {
        Light fire = Find<Light>("Campfire");
        List<float> ranges = new List<float>();
        List<float> intensities = new List<float>();
        // Two seconds of frames at 60 per second. The bounds fit a range that varies by up to 0.3
        // around 5 and an intensity that varies by up to 0.15 around 2.
        for (int i = 0; i < 120; i++)
        {
            Engine.Step(1f / 60f);
            ranges.Add(fire.range);
            intensities.Add(fire.intensity);
        }
        Assert.InRange(ranges.Min(), 4.7f, 5.3f);
        Assert.InRange(ranges.Max(), 4.7f, 5.3f);
        Assert.InRange(intensities.Min(), 1.85f, 2.15f);
        Assert.InRange(intensities.Max(), 1.85f, 2.15f);
        Assert.True(ranges.Distinct().Count() > 60);
        // Each step eases: no jump is larger than the whole variation over the shortest interval's frames.
        for (int i = 1; i < ranges.Count; i++)
            Assert.True(System.Math.Abs(ranges[i] - ranges[i - 1]) <= 0.6f / 3f + 1e-4f);
    }

    [Fact]
    public void TheLampFlickersBetweenItsIntensities()
    {
        Light lamp = Find<Light>("Lamp");
        List<float> intensities = new List<float>();
        // One second of frames. More than 30 distinct values among 60 shows the intensity changes
        // on most frames while staying between 2 and 3.
        for (int i = 0; i < 60; i++)
        {
            Engine.Step(1f / 60f);
            intensities.Add(lamp.intensity);
        }
        Assert.InRange(intensities.Min(), 2f, 3f);
        Assert.InRange(intensities.Max(), 2f, 3f);
        Assert.True(intensities.Distinct().Count() > 30);
    }
}
