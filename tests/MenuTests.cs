using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartPlaysMenuMusicOnlyWhenOnAtTheSavedVolume()
    {
        Game.Start();
        Game.Do("run 1");
        AudioSource music = Game.Find<AudioSource>("Music");
        Assert.True(music.isPlaying);
        Assert.Equal("MenuTheme", music.clip.name);

        Game.Saved(p => { p.isSoundFone = false; p.volumeFone = 30; });
        Game.Do("run 1");
        music = Game.Find<AudioSource>("Music");
        Assert.False(music.isPlaying);
        // The saved volume is a percent, so 30 gives 0.3.
        Assert.Equal(0.3f, music.volume, 3);
    }

    [Fact]
    public void NewGameSavesAFreshPlayerAndOpensLevelOne()
    {
        Game.Saved(p => { p.totalGold = 500; p.maxLevel = 2; });
        string folder = UnityEngine.Application.persistentDataPath;
        Game.Do("press BtnNewGame", "run 1");
        Assert.Equal("LevelScene", Game.Scene);
        Assert.Equal("Tемп. воды 0/10", Game.Text("TxtCond1"));

        // Starting again from the same folder shows that New Game overwrote the save with gold 0
        // and level 0.
        Game.Start(folder);
        Assert.Equal((0, 0), (Game.Player.totalGold, Game.Player.maxLevel));
    }

    [Fact]
    public void LevelButtonOpensThatLevel()
    {
        Game.Start();
        Game.Do("press BtnLevel3", "run 1");
        Assert.Equal("LevelScene", Game.Scene);
        // Level buttons count from 1 but currentLevel counts from 0; each level's target rises by
        // 10, so level 3 needs 30.
        Assert.Equal(2, Game.Player.currentLevel);
        Assert.Equal("Tемп. воды 0/30", Game.Text("TxtCond1"));
    }

    [Fact]
    public void SettingsShowSavedValuesChangeTheSoundAndSaveOnClose()
    {
        Game.Saved(p => { p.volumeFone = 40; p.isSoundEffects = false; });
        string folder = UnityEngine.Application.persistentDataPath;
        Game.Do("run 1", "press BtnSettings");
        Assert.True(Game.Find<Toggle>("TglFone").isOn);
        Assert.Equal(0.4f, Game.Find<Slider>("SldFone").value, 3);
        Assert.False(Game.Find<Toggle>("TglEffects").isOn);
        // The effects slider is locked while effects are off.
        Assert.False(Game.Find<Slider>("SldEffects").interactable);

        AudioSource music = Game.Find<AudioSource>("Music");
        Game.Do("toggle TglFone off");
        Assert.False(music.isPlaying);
        Game.Do("toggle TglFone on", "slider SldFone 0.8");
        Assert.True(music.isPlaying);
        Assert.Equal(0.8f, music.volume, 3);
        Game.Do("toggle TglEffects on", "slider SldEffects 0.25", "press BtnCloseSettings");
        Assert.Null(GameObject.Find("SettingsPanel"));

        Game.Start(folder);
        PlayerInfo p = Game.Player;
        // Slider values are saved as percents: 0.8 becomes 80 and 0.25 becomes 25.
        Assert.Equal((true, true, 80, 25), (p.isSoundFone, p.isSoundEffects, p.volumeFone, p.volumeEffects));
    }

    [Fact]
    public void UpgradeBoughtWithEnoughGoldTurnsGreenShowsHintsAndIsSavedForTheNextLevel()
    {
        Game.Saved(p => p.totalGold = 1100);
        string folder = UnityEngine.Application.persistentDataPath;
        Game.Do("press BtnUpgrades", "hover BtnUp10");
        Assert.Equal("+ вид топлива за 50 монет", Game.Text("TxtHint"));
        Game.Do("leave BtnUp10");
        Assert.Null(GameObject.Find("HintPanel"));

        // BtnUp10 is pressed twice, yet countFuel goes only from 3 to 4, so a bought upgrade is
        // not sold again.
        Game.Do("press BtnUp40", "press BtnUp10", "press BtnUp10", "press BtnUp31");
        Assert.Equal("Монеты : 50", Game.Text("TxtGold"));
        Assert.Equal(new Color(0.7f, 1f, 0.7f), Game.Find<Image>("BtnUp40").color);
        // BtnUp31 stays white because that press bought nothing.
        Assert.Equal(Color.white, Game.Find<Image>("BtnUp31").color);
        Game.Do("press BtnEndEdit");
        Assert.Null(GameObject.Find("UpPanel"));

        Game.Start(folder);
        Assert.Equal((50, 3, 4, 2), (Game.Player.totalGold, Game.Player.skils.countBox, Game.Player.skils.countFuel, Game.Player.skils.countLenta));
        Game.Do("press BtnUpgrades", "press BtnUp10");
        Assert.Equal(new Color(0.7f, 1f, 0.7f), Game.Find<Image>("BtnUp10").color);
        Assert.Equal(Color.white, Game.Find<Image>("BtnUp11").color);
        Assert.Equal("Монеты : 50", Game.Text("TxtGold"));
        Game.Do("press BtnLevel1", "run 1");
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<BoxControl>().Length);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // A fresh folder means no earlier save is loaded.
        UnityEngine.Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        PlayerLoop.Reset();
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // After BtnQuit, Main reads no further input, so the settings press never runs.
        Console.SetIn(new StringReader("press BtnQuit\npress BtnSettings\n"));
        try
        {
            Program.Main();
        }
        finally
        {
            // Output is restored even when Main throws, so later tests still write to the console.
            Console.SetOut(console);
        }
        Assert.StartsWith("scene: MainScene", output.ToString());
        Assert.DoesNotContain("SettingsPanel: open", output.ToString());
    }

    [Fact]
    public void LevelPanelButtonsRestartTheLevelAndGoBackToTheMenu()
    {
        Game.Start();
        Game.Do("press BtnLevel2", "run 1");
        LevelManager level = UnityEngine.Object.FindObjectsOfType<LevelManager>()[0];
        // Shows the loss panel directly, without playing the level out.
        level.ViewLoss(1);
        Game.Do("press LossRestart", "run 1");
        // Restart loads a new scene, so the old LevelManager is destroyed.
        Assert.True(level == null);
        Assert.Null(GameObject.Find("LossPanel"));
        Assert.Equal("Tемп. воды 0/20", Game.Text("TxtCond1"));

        UnityEngine.Object.FindObjectsOfType<LevelManager>()[0].ViewLoss(1);
        Game.Do("press LossMenu");
        Assert.Equal("MainScene", Game.Scene);
    }
}
