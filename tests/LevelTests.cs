/*
 * Plays level scenes through Game command strings and checks the core gameplay rules. These cover
 * rolling and jumping, pickups and the clock, the overheating beam, finishing with its save, bonus
 * and panels, the vote prompt, camera modes, the pause menu, the level banner and the loading
 * screen. Each test loads a fresh level, optionally with a preset save or settings file. It reads
 * results back through UI texts, the ball's PointManager, Time.timeScale and Game.Save. Several
 * checks rely on the 1-2 layout: the start at x 0, pickups at x -4 and z -5, and the finish near x
 * 25.
 */
using System.IO;
using Assets.Scripts;
using Assets.Scripts.Managers;
using Assets.Scripts.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests of a level: rolling, pickups, finishing, camera, pause menu, banner and loading screen.
/// </summary>
public class LevelTests
{
    [Fact]
    public void AxesRollTheBallAwayFromTheCameraAndTheScoreAndClockShow()
    {
        Game.Level("1-2");
        // The clock starts at 60, and two seconds of rolling bring it to 58.
        Assert.Equal("60", Game.Get<Text>("TimePanel/Text").text);
        // A positive Vertical axis rolls the ball toward negative x in the default camera view.
        Game.Do("axis Vertical 1", "wait 2");
        var points = Game.Ball.PointManager;
        Assert.True(Game.Ball.transform.position.x < -4f);
        Assert.True(points.PointCount > 0);
        Assert.Equal(points.PointCount.ToString(), Game.Get<Text>("ScorePanel/Text").text);
        Assert.Equal("58", Game.Get<Text>("TimePanel/Text").text);
    }

    [Fact]
    public void JumpButtonLiftsTheBallOnlyFromTheGround()
    {
        Game.Level("1-2");
        Game.Do("press JumpButton", "wait 0.2");
        Assert.True(Game.Ball.transform.position.y > 0.8f);
        // After release the ball is in the air, so a second press must not lift it: its y velocity
        // stays negative.
        Game.Do("up JumpButton", "wait 0.2", "press JumpButton");
        Assert.True(Game.Ball.GetComponent<Rigidbody>().velocity.y < 0f);
    }

    [Fact]
    public void PickupsCountOnceAndComeBackAfterAFallWhileTheClockRunsOn()
    {
        Game.Level("1-2");
        var points = Game.Ball.PointManager;
        // The two pickups give 100 points together and push the clock above 69 s from its start of
        // 60.
        Game.Do("place Ball -4 0.5 0", "wait 0.1", "place Ball 0 0.5 -5", "wait 0.1");
        Assert.Equal(100, points.PointCount);
        Assert.False(Game.Shown("Point"));
        Assert.True(points.timeCount > 69f);
        // Dropping to y -19 resets the points to 0, brings the pickup back and returns the ball to
        // x 0. The time already gained is kept.
        Game.Do("place Ball 0 -19 0", "wait 0.1");
        Assert.Equal(0, points.PointCount);
        Assert.True(Game.Shown("Point"));
        Assert.True(points.timeCount > 69f);
        Assert.Equal(0f, Game.Ball.transform.position.x, 1);
    }

    [Fact]
    public void RunningOutOfTimeResetsTheBallAndRestartsTheClock()
    {
        Game.Level("1-2");
        Game.Do("place Ball -4 0.5 0", "wait 0.1");
        // The clock is set to 0.05 s so it runs out within the 0.2 s wait. The reset gives back 60
        // s and 0 points.
        Game.Ball.PointManager.timeCount = 0.05f;
        Game.Do("wait 0.2");
        Assert.Equal(60, Game.Ball.PointManager.TimeCount);
        Assert.Equal(0, Game.Ball.PointManager.PointCount);
        Assert.Equal(0f, Game.Ball.transform.position.x, 1);
    }

    [Fact]
    public void TheTurretsBeamOverheatsTheBallUntilItResets()
    {
        Game.Level("1-2");
        Game.Do("place Ball 15 0.5 -20", "wait 2");
        // A green channel below 0.9 marks the ball heating under the beam. After 10 more seconds
        // the ball is back at x 0 and its green is near 1 again.
        Assert.True(Game.Get<Renderer>("RenderBall/Sphere").material.color.g < 0.9f);
        Game.Do("wait 10");
        Assert.Equal(0f, Game.Ball.transform.position.x, 1);
        Assert.Equal(1f, Game.Get<Renderer>("RenderBall/Sphere").material.color.g, 1);
    }

    [Fact]
    public void FinishingSavesTheScoreOpensTheNextLevelAndShowsTheNextLevelPanel()
    {
        // The save opens level 2 of set 1, and finishing 1-2 must raise that to 3.
        Game.Level("1-2", "Saves", Game.SaveWith(1, 1, 2));
        Game.Do("place Ball 25 0.5 0", "wait 0.1");
        // Finishing freezes time and shows an ad at once. The panel values are read after 2.1 s.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AdsManager.Instance.IsShown);
        Game.Do("wait 2.1");
        // The bonus is the seconds left times 25; for example, 57 s left gives 1425. The panel
        // ends with that score and a time of 0, so all remaining time has been converted.
        var bonus = Game.Ball.PointManager.TimeCount * 25;
        Assert.Equal(1f, Game.Get<Slider>("NextLevelPanel/ProgressTime").value);
        Assert.Equal(bonus.ToString(), Game.Get<Text>("NextLevelPanel/Score").text);
        Assert.Equal("0", Game.Get<Text>("NextLevelPanel/Time").text);
        Assert.Equal(bonus, Game.Save.Scores["1-2"]);
        Assert.Equal(3, Game.Save.OpenLevels[1]);
        Game.Do("click NextLevelPanel/Next", "wait 0.1");
        Assert.Equal("1-3", SceneManager.GetActiveScene().name);
        Assert.False(AdsManager.Instance.IsShown);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void NextLevelPanelRestartsTheLevelOrGoesToTheMenu()
    {
        Game.Level("1-2");
        // Restart reloads 1-2 with the ball at its start. Main goes to build index 0 with time
        // running again.
        Game.Do("place Ball 25 0.5 0", "wait 2.1", "click NextLevelPanel/Restart", "wait 0.1");
        Assert.Equal("1-2", SceneManager.GetActiveScene().name);
        Assert.Equal(0f, Game.Ball.transform.position.x, 1);
        Game.Do("place Ball 25 0.5 0", "wait 2.1", "click NextLevelPanel/Main", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EveryEighthFinishAsksForAVoteUntilThePlayerVotes()
    {
        Game.Level("1-2");
        // loadedLevel is set to 7 so this finish is the eighth. The vote panel then shows instead
        // of the next-level panel.
        Game.SetStatic(typeof(VotePanel), "loadedLevel", 7);
        Game.Do("place Ball 25 0.5 0", "wait 0.1");
        Assert.False(Game.Shown("NextLevelPanel"));
        Game.Do("click PleaseVotePanel/Vote");
        // Voting logs an OpenURL call, records the vote in the save and then shows the next-level
        // panel.
        Assert.Contains("OpenURL market://", Game.Log.ToString());
        Assert.True(Game.Save.IsPlayerVote);
        Assert.True(Game.Shown("NextLevelPanel"));
        Game.Do("click NextLevelPanel/Restart", "wait 0.1");
        // From 15 the next finish makes 16, a multiple of eight, yet no prompt appears because the
        // player has already voted.
        Game.SetStatic(typeof(VotePanel), "loadedLevel", 15);
        Game.Do("place Ball 25 0.5 0", "wait 0.1");
        Assert.False(Game.Shown("PleaseVotePanel"));
        Assert.True(Game.Shown("NextLevelPanel"));
    }

    [Fact]
    public void SwipesTurnTheCameraAndTheAxesFollowIt()
    {
        Game.Level("1-2");
        var camera = Game.Get<PlayerCamera>("Main Camera");
        // After a right swipe, Vertical rolls the ball toward negative z with x nearly unchanged.
        // The camera stays more than 8 units behind it in z.
        Game.Do("swipe right");
        Assert.Equal(CameraMode.Right, camera.CurrentMode);
        Game.Do("axis Vertical 1", "wait 1.5");
        var ball = Game.Ball.transform.position;
        Assert.True(ball.z < -1f && Mathf.Abs(ball.x) < 0.5f);
        Assert.True(camera.transform.position.z > ball.z + 8f);
        Game.Do("swipe left", "swipe left");
        Assert.Equal(CameraMode.Left, camera.CurrentMode);
    }

    [Fact]
    public void IntroAnimationHoldsTheControlsUntilItEnds()
    {
        Game.Level("1-1");
        // At 2 s the intro still hides the jump button and keeps the ball component disabled. Both
        // come back by 4.5 s.
        Game.Do("wait 2");
        Assert.False(Game.Shown("JumpButton"));
        Assert.False(Game.Ball.enabled);
        Game.Do("wait 2.5");
        Assert.True(Game.Shown("JumpButton"));
        Assert.True(Game.Ball.enabled);
    }

    [Fact]
    public void FreeCameraFliesWithTheKeypadAndTakesAScreenshot()
    {
        Game.Level("1-2");
        // L switches to the free camera, and holding Keypad8 for 0.5 s must move it more than 3
        // units.
        Game.Do("key L");
        var camera = GameObject.Find("Main Camera").transform;
        var start = camera.position;
        Game.Do("hold Keypad8", "wait 0.5", "release Keypad8");
        Assert.True(Vector3.Distance(start, camera.position) > 3f);
        Game.Do("key K");
        var log = Game.Log.ToString();
        // The file path is read from the log after the 20-character prefix. The file is then
        // checked as non-empty and deleted.
        var file = log.Substring(log.IndexOf("Took screenshot to: ") + 20).Trim();
        Assert.True(new FileInfo(file).Length > 0);
        File.Delete(file);
    }

    [Fact]
    public void PauseMenuStopsTimeSavesSettingsKeepingTheLanguageAndLeavesForTheMenu()
    {
        // Settings start in Russian, so the later check shows that saving from the pause menu
        // keeps the language while changing the sfx volume.
        Game.Level("1-2", "Settings.json", "{\"MusicVolume\":1,\"SfxVolume\":1,\"Language\":\"Russian\",\"JellyBall\":true}");
        Game.Do("key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Game.Shown("JumpButton"));
        Game.Do("click PauseMenu/MainMenuPanel/Continue");
        Assert.Equal(1f, Time.timeScale);
        Game.Do("click MenuBtn", "click PauseMenu/MainMenuPanel/Settings", "slide PauseMenu/SettingsPanel/SvfValue 0.5", "click PauseMenu/SettingsPanel/Save");
        Assert.Equal("Russian", SaveManager.CurrentManager.GetSettings().Language);
        Assert.Equal(0.5f, SaveManager.CurrentManager.GetSettings().SfxVolume);
        // Exit asks for confirmation in WindowQuest. Yes loads build index 0 and restores the time
        // scale.
        Game.Do("click PauseMenu/MainMenuPanel/Exit", "click PauseMenu/WindowQuest/Yes", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LevelNameBannerShowsTheLevelThenHides()
    {
        // The banner text is built from the scene name and hides within 2 s.
        Game.Level("2-5");
        Assert.Equal("Level 2-5", Game.Get<Text>("Canvas/LevelPanel/Text").text);
        Game.Do("wait 2");
        Assert.False(Game.Shown("Canvas/LevelPanel"));
    }

    [Fact]
    public void LoadingScreenShowsWhileALevelLoads()
    {
        Game.Level("1-2");
        // Restarting from the pause menu shows the loading icon at once. 0.1 s later the screen is
        // gone and an ad is loaded.
        Game.Do("key Escape", "click PauseMenu/MainMenuPanel/Restart");
        Assert.True(Game.Shown("LoadingScreen/LoadingIcon"));
        Game.Do("wait 0.1");
        Assert.False(Game.Shown("LoadingScreen"));
        Assert.True(AdsManager.Instance.IsLoaded);
    }
}
