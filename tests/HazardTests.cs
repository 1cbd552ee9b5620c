/*
 * Drives level scenes through the Game and PlayerHost helpers and checks how hazards and props
 * behave over game time. Each test loads a scene with Game.Level and moves the ball or presses
 * controls through Game.Do command strings. It then asserts on visibility, positions, audio
 * sources and time scale. Waits are game seconds, so the thresholds depend on the timing of each
 * hazard in level 1-2 and in the tutorial scenes.
 */
using System.Linq;
using Assets.Scripts.Objects;
using Assets.Scripts.Utilities;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// Tests of the level objects: turret, mine, wind, falling cube, platform, TV, tutorials and sound.
/// </summary>
public class HazardTests
{
    [Fact]
    public void TurretFiresAtTheBallOnlyInLineOfSight()
    {
        Game.Level("1-2");
        // A wall collider at z -17.5 is meant to block the line from the turret to the ball, which
        // is placed at z -20. The beam is expected only once the wall is destroyed and 1.5 s more
        // have passed.
        var wall = new GameObject("Wall", typeof(BoxCollider));
        wall.transform.position = new Vector3(15f, 0.5f, -17.5f);
        Game.Do("place Ball 15 0.5 -20", "wait 0.5");
        Assert.False(Game.Shown("Beam"));
        Object.Destroy(wall);
        Game.Do("wait 1.5");
        Assert.True(Game.Shown("Beam"));
        Assert.True(Game.Get<AudioSource>("Beam").isPlaying);

        // A zone that relays only the stay event still hands the ball to the turret.
        Game.Do("place Ball 0 0.5 0", "wait 0.5");
        // The turret's own trigger is turned off, so the ball can reach the turret only through
        // the new zone's relay.
        GameObject.Find("Turrel/Trigger").SetActive(false);
        var zone = new GameObject("Zone", typeof(MeshCollider));
        zone.transform.position = new Vector3(15f, 0f, -15f);
        zone.transform.localScale = new Vector3(16f, 4f, 16f);
        zone.GetComponent<MeshCollider>().isTrigger = true;
        var relay = zone.AddComponent<Trigger>();
        relay.OnTriggerEnterAction = new UnityEvent();
        relay.OnTriggerExitAction = new UnityEvent();
        relay.OnTriggerStayAction = new UnityEvent();
        // Enter and exit get empty events. Only the stay event forwards to Turrel's OnTriggerStay
        // by name.
        relay.OnTriggerStayAction.AddPersistentListener(Game.Get<Turrel>("Turrel"), "OnTriggerStay");
        // The ball was first moved to the origin. The zone is centred at x 15, z -15 and scaled
        // 16, so it spans about x 7 to 23 and z -23 to -7. The ball at the origin is therefore
        // outside it, and no beam shows until the ball is placed inside.
        Assert.False(Game.Shown("Beam"));
        Game.Do("place Ball 15 0.5 -20", "wait 0.5");
        Assert.True(Game.Shown("Beam"));
    }

    [Fact]
    public void MineExplodesAndThrowsTheBallAway()
    {
        Game.Level("1-2");
        Assert.False(Game.Get<AudioSource>("Mine").isPlaying);
        // The ball is set beside the mine at x -8.6. The effect is expected between 4.5 and 5.5 s
        // later, and the blast must throw the ball past x -5, at least 3.6 units away.
        Game.Do("place Ball -8.6 0.5 0", "wait 4.5");
        Assert.False(Game.Shown("Mine/Effect"));
        Game.Do("wait 1");
        Assert.True(Game.Shown("Mine/Effect"));
        Assert.True(Game.Get<AudioSource>("Mine").isPlaying);
        Assert.True(Game.Ball.transform.position.x > -5f);
    }

    [Fact]
    public void WindPushesTheBallWhileItsGustLasts()
    {
        Game.Level("1-2");
        // Comparing to one decimal shows no push during the first 4.5 s. After 5 more seconds the
        // ball must have moved over 1 unit in +x.
        Game.Do("place Ball 9 0.5 10", "wait 4.5");
        Assert.Equal(9f, Game.Ball.transform.position.x, 1);
        Game.Do("wait 5");
        Assert.True(Game.Ball.transform.position.x > 10f);
    }

    [Fact]
    public void FallingCubeShakesFallsAndComesBack()
    {
        Game.Level("1-2");
        var cube = GameObject.Find("FallingCube").transform;
        Game.Do("place Ball -10 0.55 21.5");
        var shakenRight = false;
        // Frames are stepped one at a time so that a brief shake to the right of the cube's x of
        // -10 is caught. A single check after a wait could miss it.
        for (var frame = 0; frame < 150; frame++)
        {
            PlayerHost.RunFrame();
            shakenRight |= cube.position.x > -10f;
        }

        Assert.True(shakenRight);
        Game.Do("wait 1.5");
        Assert.True(cube.position.y < -2f);
        Game.Do("wait 5");
        // After falling below y -2, the cube returns to its rest height of -0.45 and its material
        // cutoff goes back to 0.
        Assert.Equal(-0.45f, cube.position.y, 2);
        Assert.Equal(0f, Game.Get<Renderer>("FallingCube/Cube").material.GetFloat("_Cutoff"));
    }

    [Fact]
    public void PlatformMovesAndCarriesTheBall()
    {
        Game.Level("1-2");
        Game.Do("place Ball 0 0.55 22", "wait 1");
        Assert.True(Game.Get<Platform>("Platform").Velocity.x > 1f);
        Assert.True(Game.Ball.transform.position.x > 0.8f);
        // Pausing and continuing through the menu must not end the carry: the ball keeps moving,
        // from past 0.8 to past 1.2.
        Game.Do("key Escape", "wait 0.1", "click PauseMenu/MainMenuPanel/Continue", "wait 0.5");
        Assert.True(Game.Ball.transform.position.x > 1.2f);
    }

    [Fact]
    public void TvShowsTheSecondsLeft()
    {
        Game.Level("1-2");
        Game.Do("wait 2");
        var shown = int.Parse(Game.Get<TextMesh>("TV/Score").text);
        // The TV shows whole seconds, so its number may be up to one above the point manager's
        // TimeCount.
        Assert.InRange(shown - Game.Ball.PointManager.TimeCount, 0, 1);
        Assert.True(shown < 60);
    }

    [Fact]
    public void TimeTutorialStepsThroughItsTextsWithTimeStopped()
    {
        Game.Level("0-1");
        // The first action clip is kept so it can be played later on a hand-made Animation after
        // the tutorial closes.
        var clip = Game.Get<TimeTutorial>("TimeTutorial").actionClips[0];
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("The clock at the top shows the seconds left.", Game.Get<UnityEngine.UI.Text>("TimeTutorialText").text);
        Game.Do("click TimeTutorial/Next");
        Assert.Equal("Pick up clocks to win more time.", Game.Get<UnityEngine.UI.Text>("TimeTutorialText").text);
        // Two more clicks pass the last text. The panel hides and the time scale goes back to 1.
        Game.Do("click TimeTutorial/Next", "click TimeTutorial/Next");
        Assert.False(Game.Shown("TimeTutorial"));
        Assert.Equal(1f, Time.timeScale);
        // A HandView object with a Hand child hosts the clip. The Play overload with a flag and a
        // callback runs as a coroutine on the ball, and the callback is expected within 2.5 s.
        var animation = new GameObject("HandView").AddComponent<Animation>();
        new GameObject("Hand").transform.SetParent(animation.transform);
        animation.AddClip(clip, "Clip0");
        var ended = false;
        Game.Ball.StartCoroutine(animation.Play("Clip0", true, () => ended = true));
        Game.Do("wait 2.5");
        Assert.True(ended);
    }

    [Fact]
    public void TutorialTriggerOpensThePanelAndItsCloseButtonHidesIt()
    {
        Game.Level("0-2");
        Assert.False(Game.Shown("TutorialPanel"));
        Game.Do("place Ball -2 0.5 0", "wait 0.1");
        Assert.True(Game.Shown("TutorialPanel"));
        Game.Do("click TutorialPanel/Close", "wait 0.6");
        Assert.False(Game.Shown("TutorialPanel"));
    }

    [Fact]
    public void SoundsPlayAtTheirSettingsVolumesAndPauseWithTheMenu()
    {
        // Both volumes are set to 0.5. The expected values are 0.15 for the background, 0.25 for
        // the default sound and 0.5 for the music manager, so the sources scale the settings by
        // different factors.
        Game.Level("1-2", "Settings.json", "{\"MusicVolume\":0.5,\"SfxVolume\":0.5,\"Language\":\"English\",\"JellyBall\":true}");
        var background = Game.Get<AudioSource>("BackgroundAudio");
        Assert.True(background.isPlaying);
        Assert.Equal(0.15f, background.volume, 3);
        Assert.Equal(0.25f, Game.Get<AudioSource>("DefaultSound").volume, 3);
        Assert.True(Game.Get<AudioSource>("DefaultSound").isPlaying);
        Assert.Equal(0.5f, Game.Get<AudioSource>("MusicManager").volume, 3);
        Game.Do("place Ball -4 0.5 0", "wait 0.1");
        // At x -4 the ball touches a pickup, and at least one of its own audio sources plays.
        Assert.Contains(Game.Ball.GetComponents<AudioSource>(), source => source.isPlaying);
        Game.Do("key Escape");
        Assert.False(background.isPlaying);
        Game.Do("click PauseMenu/MainMenuPanel/Continue", "wait 0.1");
        Assert.True(background.isPlaying);
        var water = Game.Get<AudioSource>("DefaultSound");
        // Looping is turned off so the water sound can end by itself within 4.5 s.
        water.loop = false;
        Game.Do("wait 4.5");
        Assert.False(water.isPlaying);
    }
}
