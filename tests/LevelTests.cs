using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
    private static T[] All<T>() => Object.FindObjectsOfType<T>();

    // Level 1, with the scoop over the middle belt where the first fuel comes by.
    private static void StartLevel()
    {
        Game.Do("press BtnLevel1", "run 6", "point 660 560", "run 1");
    }

    // Drops batches of belt fuel straight into the boiler.
    private static void Feed(int batches)
    {
        LevelManager level = All<LevelManager>()[0];
        // Nothing runs between batches, so each pass moves whatever GetPiecesFuels returns at that
        // moment.
        for (int i = 0; i < batches; i++)
        {
            foreach (GameObject piece in level.GetPiecesFuels())
            {
                piece.transform.position = level.KotelPoint;
            }
        }
    }

    /// <summary>
    /// TxtTemp shows the number with trailing '*' marks; int.Parse throws if anything else is left.
    /// </summary>
    private static int Temperature => int.Parse(Game.Text("TxtTemp").TrimEnd('*'));

    [Theory]
    [InlineData(2, 2, 0, 1, new[] { -6f, -2.5f }, 1f)]
    [InlineData(3, 3, 2, 2, new[] { -6f, -2.5f, 1.5f }, 1f)]
    [InlineData(4, 5, 5, 3, new[] { -6f, -3.5f, -1f, 1.5f }, 1.5f)]
    public void SetUpFollowsTheSkills(int boxes, int lenta, int dopClick, int size, float[] boxX, float scaleZ)
    {
        // The fields in order are fuel kinds, dopClick, lenta, boxes and size, each ended by '#',
        // the order ToCsvString gives in ProgressTests.
        Game.Saved(p => p.skils = new PlayerSkils($"3#{dopClick}#{lenta}#{boxes}#{size}#"));
        Game.Do("press BtnLevel1", "run 3");
        Assert.Equal(boxX, All<BoxControl>().Select(b => b.transform.position.x).OrderBy(x => x));
        Assert.All(All<BoxControl>(), b => Assert.Equal(-2.55f, b.transform.position.z, 1));
        // There is one belt row per lenta, from z = -1 up; lenta 3 gives rows at -1, 0 and 1.
        Assert.Equal(Enumerable.Range(-1, lenta).Select(z => (float)z), All<LentaControl>().Select(l => l.transform.position.z).Distinct().OrderBy(z => z));
        // The click count starts at 20 plus dopClick, so dopClick 5 gives 25.
        Assert.Equal($"{20 + dopClick}", Game.Text("TxtClick"));
        Vector3 scale = GameObject.Find("Scoop").transform.localScale;
        // Scoop width is 1 at size 1 and 1.5 above it; depth comes from the data.
        Assert.Equal((size == 1 ? 1f : 1.5f, scaleZ), (scale.x, scale.z));
    }

    [Fact]
    public void BeltsKeepComingWithFuelAndLeaveAtTheDeadTrigger()
    {
        Game.Start();
        Game.Do("press BtnLevel1", "run 3");
        // The belt that carries fuel is the one with six child pieces.
        LentaControl first = All<LentaControl>().First(l => l.transform.childCount == 6);
        FuelData[] pieces = All<FuelData>().Where(f => f.transform.parent == first.transform).ToArray();
        Assert.Equal(6, pieces.Length);
        // The default skills give three fuel kinds, so IDs stay within 0 to 2.
        Assert.All(All<FuelData>(), f => Assert.InRange(f.ID, 0, 2));

        Game.Do("run 40");
        // A destroyed object compares equal to null through the engine's == while the reference
        // still lives, so its transform can still be read.
        Assert.True(first == null);
        Assert.All(pieces, p => Assert.True(p == null));
        Vector3 gone = first.transform.position;
        Game.Do("run 1");
        Assert.Equal(gone, first.transform.position);
        foreach (var row in All<LentaControl>().GroupBy(l => l.transform.position.z))
        {
            float[] x = row.Select(l => l.transform.position.x).OrderBy(v => v).ToArray();
            // Neighbouring belts in a row sit 5.9 to 6.05 apart, so new belts keep a steady gap.
            Assert.All(x.Skip(1).Zip(x), g => Assert.InRange(g.First - g.Second, 5.9f, 6.05f));
            // Taking 3 as half a belt's length, each row must reach past -9.6 and 9.6 so that no
            // end shows bare.
            Assert.True(x.Min() - 3 < -9.6f && x.Max() + 3 > 9.6f);
        }
    }

    [Fact]
    public void ClickSendsScoopedFuelToBoxesForCoinsAfterTheCooldownWhileClicksLast()
    {
        Game.Start();
        StartLevel();
        Game.Do("click");
        Assert.Equal("19", Game.Text("TxtClick"));
        Assert.Equal("1", Game.Text("TxtMany"));
        Assert.InRange(Game.Find<UnityEngine.UI.Image>("ImgClick").fillAmount, 0f, 0.1f);
        // The scooped piece has left its belt and is the only piece with no parent.
        FuelData sent = All<FuelData>().Single(f => f.transform.parent == null);

        // This second click falls within the cooldown and spends nothing, so the count stays 19.
        Game.Do("click");
        Assert.Equal("19", Game.Text("TxtClick"));
        Game.Do("run 1");
        Assert.Equal(1f, Game.Find<UnityEngine.UI.Image>("ImgClick").fillAmount);
        Assert.Contains(All<BoxControl>(), b => sent.transform.parent == b.transform);

        Game.Do("point 100 100", "run 1");
        // Every one of these clicks counts, so the cooldown ends within 0.5 s.
        for (int i = 0; i < 19; i++)
        {
            Game.Do("click", "run 0.5");
        }
        Assert.Equal("0", Game.Text("TxtClick"));
        // Running out of clicks alone does not lose the level; only a further click shows the
        // out-of-attempts message.
        Assert.Null(GameObject.Find("LossPanel"));
        Game.Do("click");
        Assert.StartsWith("Кончились попытки.", Game.Text("TxtNotTime"));
    }

    // One fuel kind and a wide scoop: two pieces a click, so a box's last slots are taken while
    // pieces still fly.
    [Fact]
    public void FullBoxRidesToTheBoilerTipsItsFuelInAndComesBack()
    {
        // One fuel kind, no extra clicks, two belts, two boxes and scoop size 2.
        Game.Saved(p => p.skils = new PlayerSkils("1#0#2#2#2#"));
        StartLevel();
        Vector3[] homes = All<BoxControl>().Select(b => b.transform.position).ToArray();
        BoxControl box = null;
        for (int i = 0; i < 20 && box == null; i++)
        {
            Game.Do("click", "run 0.6");
            box = All<BoxControl>().FirstOrDefault(b => b.IsFull);
        }
        Assert.NotNull(box);
        FuelData[] load = All<FuelData>().Where(f => f.transform.parent == box.transform).ToArray();
        // A full box holds four pieces.
        Assert.Equal(4, load.Length);
        HingeJoint door = box.transform.GetChild(0).GetComponent<HingeJoint>();
        // Waits up to 10 s in 0.1 s steps for the door motor to start.
        for (int i = 0; i < 100 && !door.useMotor; i++)
        {
            Game.Do("run 0.1");
        }
        Assert.True(door.useMotor);
        Assert.Equal(5f, box.transform.position.x, 1);
        Game.Do("run 0.6");
        // A FuelID of -1 means the box has tipped its load and is empty.
        Assert.Equal(-1, box.FuelID);

        // Pieces scooped while the box rides home land in its slots once it is back.
        for (int i = 0; i < 3; i++)
        {
            Game.Do("click", "run 0.6");
        }
        Assert.All(load, f => Assert.True(f == null));
        Assert.Contains(box.transform.position, homes);
        Assert.False(door.useMotor);
        Game.Do("run 2");
        // After 2 s no piece lies loose outside the boiler.
        Assert.DoesNotContain(All<FuelData>(), f => f.transform.parent == null && !f.InKotel);
    }

    [Fact]
    public void BoilerHeatsTickByTickWhileFuelBurnsCoolsWithoutItAndSteamsAt100()
    {
        Game.Start();
        StartLevel();
        Assert.True(Temperature < 30);
        Feed(1);
        Game.Do("run 2.1");
        Assert.True(int.Parse(Game.Text("TxtTime").Split(' ')[0]) > 0);
        int before = Temperature;
        // More than a second passes, so at least one heating tick falls inside it.
        Game.Do("run 1.02");
        Assert.True(Temperature > before);
        Assert.False(Game.Find<ParticleSystem>("Steam").isPlaying);
        for (int i = 0; i < 30 && Temperature < 100; i++)
        {
            Game.Do("run 1");
        }
        Assert.True(Game.Find<ParticleSystem>("Steam").isPlaying);
        Assert.True(Game.Find<HingeJoint>("Valve").useMotor);
    }

    [Fact]
    public void BoilingLongerThanTheTargetWinsClickCoinsPlusLevelGold()
    {
        string folder = Game.Start();
        StartLevel();
        Game.Do("click");
        Feed(1);
        Game.Do("run 40");
        // 101 is the one coin from the click plus 100 gold for the level.
        Assert.Equal("Заработано монет : 101", Game.Text("TxtGold"));
        Assert.Equal("1", Game.Text("TxtMany"));
        Game.Start(folder);
        Assert.Equal((101, 1), (Game.Player.totalGold, Game.Player.maxLevel));
    }

    [Fact]
    public void OverheatingLosesWithTheBoilingStreak()
    {
        Game.Start();
        StartLevel();
        // Five batches overheat the boiler within 6 s, and the message gives the boiling seconds,
        // from 1 to 9.
        Feed(5);
        Game.Do("run 6");
        Assert.Null(GameObject.Find("WinPanel"));
        Assert.Matches("^Котёл перегрет. Котел выдавал пар только [1-9] сек.$", Game.Text("TxtNotTime"));
    }

    [Fact]
    public void ClickSoundPlaysOnlyWhileEffectsAreOn()
    {
        Game.Start();
        StartLevel();
        Game.Do("click");
        AudioSource effects = Game.Find<AudioSource>("Effects");
        Assert.Equal(("Click", true), (effects.clip.name, effects.isPlaying));

        // The test starts over from a save with effects off.
        Game.Saved(p => p.isSoundEffects = false);
        StartLevel();
        Game.Do("click");
        Assert.False(Game.Find<AudioSource>("Effects").isPlaying);
    }
}
