/*
 * Checks the persistence and text rules. These cover the default save and settings on first start,
 * conversion of older save formats, handling of broken files, which levels open when a level is
 * finished, translation lookups with masks, and the Crypt and Decrypt string extensions. Files are
 * seeded through Game.Start or Game.Level with name and content pairs. They are read back through
 * SaveManager.CurrentManager, Game.Save and the files in Game.Folder.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Managers;
using Assets.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Save and settings files, level progress, string tables and the string encryption.
/// </summary>
public class RuleTests
{
    [Fact]
    public void FirstStartWritesDefaultSaveAndSettings()
    {
        Game.Start();
        var settings = SaveManager.CurrentManager.GetSettings();
        Assert.Equal(1f, settings.MusicVolume);
        Assert.True(File.Exists(Path.Combine(Game.Folder, "Settings.json")));
        Assert.Equal("1.0", Game.Save.Version);
        Assert.Equal(1, Game.Save.OpenLevels[0]);
    }

    [Fact]
    public void SavesOfOlderVersionsAreConvertedKeepingProgress()
    {
        // This older format stores open levels as parallel key and value arrays. Set 2's value of
        // 3 must survive conversion to version 1.0.
        Game.Start("Saves", "{\"setting\":2,\"openLevelKeys\":[0,1,2],\"openLevelValues\":[4,8,3]}");
        Assert.Equal(3, SaveManager.CurrentManager.GetSaveData().OpenLevels[2]);
        Assert.Equal("1.0", Game.Save.Version);
        // A save labelled 0.9 is upgraded to 1.0 while keeping setting 1 and set 1 at 5.
        Game.Start("Saves", Game.SaveWith(1, 1, 5).Replace("\"1.0\"", "\"0.9\""));
        Assert.Equal(5, SaveManager.CurrentManager.GetSaveData().OpenLevels[1]);
        Assert.Equal("1.0", Game.Save.Version);
        Assert.Equal(1, Game.Save.Setting);
    }

    [Fact]
    public void BrokenSaveIsKeptAsideAndReplacedAndBrokenSettingsGetDefaults()
    {
        // The unreadable save is moved to a SavesBroken file with its text unchanged and replaced
        // by a new save with one set. The bad settings fall back to defaults and are written
        // again.
        Game.Start("Saves", "{\"version\":", "Settings.json", "not json");
        Assert.Equal(1f, SaveManager.CurrentManager.GetSettings().SfxVolume);
        var broken = Directory.GetFiles(Game.Folder, "SavesBroken*").Single();
        Assert.Equal("{\"version\":", File.ReadAllText(broken));
        Assert.Single(Game.Save.OpenLevels);
        Assert.Contains("SfxVolume", File.ReadAllText(Path.Combine(Game.Folder, "Settings.json")));
    }

    /// <summary>
    /// The open and expected arrays are flattened pairs of set and open count. For example,
    /// finishing 1-6 with set 1 at 6 opens 7 there, opens the first level of set 2 and moves
    /// Setting to 2. Finishing 3-2 adds set 3 at 3, and a scene whose name is not a level changes
    /// nothing.
    /// </summary>
    [Theory]
    [InlineData("1-3", new[] { 0, 4, 1, 5 }, new[] { 0, 4, 1, 5 }, 0)]
    [InlineData("1-6", new[] { 0, 4, 1, 6 }, new[] { 0, 4, 1, 7, 2, 1 }, 2)]
    [InlineData("4-6", new[] { 4, 6 }, new[] { 0, 1, 4, 7 }, 0)]
    [InlineData("0-3", new[] { 0, 3, 1, 1 }, new[] { 0, 4, 1, 1 }, 0)]
    [InlineData("3-2", new[] { 0, 4 }, new[] { 0, 4, 3, 3 }, 0)]
    [InlineData("loadScene", new[] { 0, 4 }, new[] { 0, 4 }, 0)]
    public void FinishingALevelOpensTheRightLevels(string scene, int[] open, int[] expected, int setting)
    {
        Game.Level(scene, "Saves", Game.SaveWith(0, open));
        SaveManager.CurrentManager.OpenNewLevelAfterFinishCurrent();
        var save = Game.Save;
        Assert.Equal(expected, save.OpenLevels.OrderBy(p => p.Key).SelectMany(p => new[] { p.Key, p.Value }));
        Assert.Equal(setting, save.Setting);
    }

    [Fact]
    public void TranslatorGivesNullForAMissingKeyAndFillsAMask()
    {
        Game.Menu();
        Assert.Null(Translator.GetString("NoSuchKey"));
        var text = new GameObject("Play", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        text.text = "> # <";
        // On the next frame the Translator replaces the # mask with the text for the object's
        // name, Play. It does so again when the settings switch the language.
        text.gameObject.AddComponent<Translator>().Mask = "#";
        PlayerHost.RunFrame();
        Assert.Equal("> Play <", text.text);
        SaveManager.CurrentManager.SaveSettings(new SaveManager.SettingsParameters { Language = "Russian" });
        Assert.Equal("> Играть <", text.text);
    }

    [Fact]
    public void CryptAndDecryptRoundTripNonAsciiText()
    {
        const string text = "Уровень 1-3: 250 ✓";
        // The encrypted form must differ from the input and decrypt back to it, including Cyrillic
        // and symbol characters.
        Assert.NotEqual(text, text.Crypt());
        Assert.Equal(text, text.Crypt().Decrypt());
    }
}
