using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the current player across scenes. Each scene holds one; the first to wake stays for the
/// rest of the run and loads the save, later ones remove themselves.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    // текущий игрок
    public PlayerInfo currentPlayer;

    private string SavePath => Path.Combine(Application.persistentDataPath, "save.json");

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        LoadGame();
    }

    // сохранение игрока
    public void SaveGame()
    {
        SaveData data = new SaveData
        {
            gold = currentPlayer.totalGold,
            level = currentPlayer.maxLevel,
            isFone = currentPlayer.isSoundFone,
            isEffects = currentPlayer.isSoundEffects,
            volFone = currentPlayer.volumeFone,
            volEffects = currentPlayer.volumeEffects,
            csvGarage = currentPlayer.skils.ToCsvString()
        };
        File.WriteAllText(SavePath, JsonUtility.ToJson(data));
    }

    // загрузка игрока, без сохранения - новый игрок
    private void LoadGame()
    {
        if (!File.Exists(SavePath))
        {
            currentPlayer = new PlayerInfo();
            return;
        }
        SaveData data = JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
        currentPlayer = new PlayerInfo
        {
            totalGold = data.gold,
            maxLevel = data.level,
            isSoundFone = data.isFone,
            isSoundEffects = data.isEffects,
            volumeFone = data.volFone,
            volumeEffects = data.volEffects,
            skils = new PlayerSkils(data.csvGarage)
        };
    }
}
