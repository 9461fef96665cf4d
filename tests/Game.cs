using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the start as the program does, on a save folder of the test's own.
public static class Game
{
    public static string Start(string folder = null)
    {
        Application.persistentDataPath = folder ??= Directory.CreateTempSubdirectory().FullName;
        PlayerLoop.Reset();
        Random.InitState(0);
        Commands.Start();
        return folder;
    }

    // Saves the player as changed by edit, and starts the program anew on that save.
    public static void Saved(System.Action<PlayerInfo> edit)
    {
        string folder = Start();
        edit(Player);
        GameManager.Instance.SaveGame();
        Start(folder);
    }

    public static PlayerInfo Player => GameManager.Instance.currentPlayer;

    public static string Scene => SceneManager.GetActiveScene().name;

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
        {
            Assert.Equal("", Commands.Do(c));
        }
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Text(string name) => Find<Text>(name).text;
}
