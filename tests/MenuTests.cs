/*
 * Checks the main menu scene: the splash and the background level on start, settings with language
 * and volumes, and level select with locks, scores and set switching. It also covers the about
 * panel, the leaderboard buttons, back-button navigation and opening all levels. Tests enter
 * through Game.Start or Game.Menu, optionally with a preset save, and drive the UI with click,
 * slide, swipe and key commands. Results are read from texts, panel positions, the log, files and
 * Game.Save. A sliding panel is shown at anchored x 0 and moved out at -1920, checked after a 1.1
 * s wait.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests of the main menu: start, settings, level select, about, leaderboards, back button, open levels.
/// </summary>
public class MenuTests
{
    [Fact]
    public void StartShowsTheSplashThenTheMenuOverABackgroundLevelWithMenuMusic()
    {
        Game.Start();
        // The splash is checked at 2.5 s. One second later a menu scene with a build index from 28
        // to 36 is active, with no player object.
        PlayerHost.Run(2.5f);
        Assert.Equal("Roll the ball", Game.Get<Text>("Splash").text);
        PlayerHost.Run(1f);
        Assert.InRange(SceneManager.GetActiveScene().buildIndex, 28, 36);
        Assert.True(Game.Shown("Canvas/MainMenuPanel/Play"));
        Assert.Null(GameObject.FindGameObjectWithTag("Player"));
        var music = Game.Get<AudioSource>("MusicManager");
        Assert.True(music.isPlaying);
        Assert.Equal("Menu", music.clip.name);
    }

    [Fact]
    public void SettingsSaveVolumesAndLanguageAndTranslateTheTexts()
    {
        Game.Menu();
        // Language slider value 1 picks Russian, and its label changes before Save is clicked.
        Game.Do("click Settings", "slide LanguageSlider 1", "slide MusicVolume 0.4", "slide SvfValue 0.5");
        Assert.Equal("Русский", Game.Get<Text>("LanguageSlider/Text").text);
        Game.Do("click Save");
        // Save writes the file and retranslates the menu. The sfx value of 0.5 lands on the
        // MainMenu source.
        Assert.Contains("\"Language\":\"Russian\"", File.ReadAllText(Path.Combine(Game.Folder, "Settings.json")));
        Assert.Equal("Играть", Game.Get<Text>("MainMenuPanel/Play/Text").text);
        Assert.Equal(0.4f, Game.Get<AudioSource>("MusicManager").volume, 3);
        Assert.Equal(0.5f, Game.Get<AudioSource>("MainMenu").volume, 3);
    }

    [Fact]
    public void LevelMenuShowsLocksAndScoresKeepsTheSetAndOpensALevel()
    {
        // Set 1 has levels 1 and 2 open, so its level 3 is locked and its score sums 100 + 50 =
        // 150. Set 2 has no entry, so its lock shows.
        var save = JsonUtility.FromJson<PlayerSave>(Game.SaveWith(1, 0, 4, 1, 2));
        save.Scores["1-1"] = 100;
        save.Scores["1-2"] = 50;
        Game.Menu("Saves", JsonUtility.ToJson(save));
        Game.Do("click Play", "wait 1");
        Assert.Equal("150", Game.Get<Text>("LevelPanels/1/Score").text);
        Assert.False(Game.Get<Button>("LevelPanels/1/3").interactable);
        Assert.True(Game.Shown("LevelPanels/1/3/Lock"));
        Assert.True(Game.Shown("LevelPanels/2/Lock"));
        // A left swipe moves to set 0, stores it as Setting and hides set 1. Next then returns to
        // set 1.
        Game.Do("swipe left", "wait 1.1");
        Assert.Equal(0, Game.Save.Setting);
        Assert.False(Game.Shown("LevelPanels/1"));
        Game.Do("click LevelPanel/Next", "wait 1.1");
        Assert.Equal(1, Game.Save.Setting);
        // Opening a level shows the loading screen until the scene is active 0.1 s later.
        Game.Do("click LevelPanels/1/2");
        Assert.True(Game.Shown("LoadingScreen"));
        Game.Do("wait 0.1");
        Assert.Equal("1-2", SceneManager.GetActiveScene().name);
        Assert.False(Game.Shown("LoadingScreen"));
    }

    [Fact]
    public void AboutPanelSlidesInAndSocialButtonsOpenTheirAddresses()
    {
        Game.Menu();
        Game.Do("click About", "wait 1.1");
        Assert.Equal(0f, ((RectTransform)GameObject.Find("AboutPanel").transform).anchoredPosition.x, 1);
        // Community logs an OpenURL call, and Back slides the panel out to -1920.
        Game.Do("click Community");
        Assert.Contains("OpenURL https://example.com/community", Game.Log.ToString());
        Game.Do("click AboutPanel/Back", "wait 1.1");
        Assert.Equal(-1920f, ((RectTransform)GameObject.Find("AboutPanel").transform).anchoredPosition.x, 1);
    }

    [Fact]
    public void EachSetsLeadersButtonShowsThatSetsBoard()
    {
        Game.Menu();
        Game.Do("click Play", "click LevelPanels/3/Leaders");
        // Set 3's button logs a request for that set's board.
        Assert.Contains("board of set 3", Game.Log.ToString());
    }

    [Fact]
    public void BackButtonLeavesPanelsAndAsksBeforeQuitting()
    {
        Game.Menu();
        // Escape in settings slides the panel out. In the main menu Escape opens the close panel,
        // where No returns to the menu and two more presses quit.
        Game.Do("click Settings", "key Escape", "wait 1.1");
        Assert.Equal(-1920f, ((RectTransform)GameObject.Find("SettingsPanel").transform).anchoredPosition.x, 1);
        Game.Do("key Escape");
        Assert.False(Game.Shown("MainMenuPanel"));
        Game.Do("click No");
        Assert.False(Game.Shown("ClosePanel"));
        Assert.True(Game.Shown("MainMenuPanel"));
        Game.Do("key Escape", "key Escape");
        Assert.True(PlayerHost.HasQuit);
    }

    [Fact]
    public void OpenLevelsOpensEveryLevelOfEverySet()
    {
        Game.Menu();
        Game.Do("click Play", "click OpenLevels");
        // Set 0 opens to 4 levels, and sets 1 to 4 open to 8 each.
        Assert.Equal(new[] { 4, 8, 8, 8, 8 }, Enumerable.Range(0, 5).Select(set => Game.Save.OpenLevels[set]));
    }
}
