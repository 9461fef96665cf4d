using Xunit;

public class ProgressTests
{
    [Fact]
    public void SavedPlayerIsLoadedNextRunAndNoSaveGivesNewPlayer()
    {
        // Starting without a folder gives a new player; the returned folder is reused below to
        // load the save.
        string folder = Game.Start();
        PlayerInfo fresh = Game.Player;
        Assert.Equal((0, 0, true, 3, 2), (fresh.totalGold, fresh.maxLevel, fresh.isSoundFone, fresh.skils.countFuel, fresh.skils.countLenta));

        fresh.totalGold = 750;
        fresh.maxLevel = 3;
        fresh.isSoundFone = false;
        fresh.volumeEffects = 40;
        fresh.skils.countFuel = 5;
        fresh.skils.countBox = 4;
        GameManager.Instance.SaveGame();

        // Restarting with the same folder should load the saved player.
        Game.Start(folder);
        PlayerInfo loaded = Game.Player;
        Assert.NotSame(fresh, loaded);
        // isSoundEffects was never changed, so it should keep its default of true.
        Assert.Equal((750, 3, false, true, 40), (loaded.totalGold, loaded.maxLevel, loaded.isSoundFone, loaded.isSoundEffects, loaded.volumeEffects));
        // The skills string should hold the edited counts 5 and 4 beside unchanged defaults.
        Assert.Equal("5#0#2#4#1#", loaded.skils.ToCsvString());
    }
}
