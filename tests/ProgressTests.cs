using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProgressTests
{
    private static GameManager Start(string folder)
    {
        Application.persistentDataPath = folder;
        PlayerLoop.Reset();
        SceneManager.Register("MainScene", () => new GameObject("GameManager").AddComponent<GameManager>());
        SceneManager.LoadScene(0);
        PlayerLoop.RunFrame();
        return GameManager.Instance;
    }

    [Fact]
    public void SavedPlayerIsLoadedNextRunAndNoSaveGivesNewPlayer()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        PlayerInfo fresh = Start(folder).currentPlayer;
        Assert.Equal((0, 0, true, 3, 2), (fresh.totalGold, fresh.maxLevel, fresh.isSoundFone, fresh.skils.countFuel, fresh.skils.countLenta));

        fresh.totalGold = 750;
        fresh.maxLevel = 3;
        fresh.isSoundFone = false;
        fresh.volumeEffects = 40;
        fresh.skils.countFuel = 5;
        fresh.skils.countBox = 4;
        GameManager.Instance.SaveGame();

        PlayerInfo loaded = Start(folder).currentPlayer;
        Assert.NotSame(fresh, loaded);
        Assert.Equal((750, 3, false, true, 40), (loaded.totalGold, loaded.maxLevel, loaded.isSoundFone, loaded.isSoundEffects, loaded.volumeEffects));
        Assert.Equal("5#0#2#4#1#", loaded.skils.ToCsvString());
    }
}
