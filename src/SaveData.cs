/// <summary>
/// Serializable save record holding progress, scene and position text, several CSV-style strings, a
/// bonus day counter, and sound and hint settings. ToString reports only score, gold and level.
/// </summary>
[System.Serializable]
public class SaveData
{
    public int level = 1;
    public int score;
    public int gold;
    public string scene = "";
    public string posAndRot = "";
    public string csvGarage = "";
    public string bonusTime = "";
    public string csvInventory = "";
    public string csvQuest = "";
    public int currentBonusDay = 0;

    public bool isFone;
    public bool isEffects;
    public bool isHints;
    public int volFone;
    public int volEffects;

    public override string ToString()
    {
        return $"SaveData: score={score} gold={gold} level={level}";
    }
}
