/// <summary>
/// The current player. Volumes are on a 0–100 scale; currentLevel is the zero-based level chosen in
/// the menu and is not saved.
/// </summary>
[System.Serializable]
public class PlayerInfo
{
    public int currentLevel;
    public int maxLevel;
    public int totalGold;

    // настройки звука
    public bool isSoundFone = true;
    public bool isSoundEffects = true;
    public int volumeFone = 100;
    public int volumeEffects = 100;

    // улучшения игрока
    public PlayerSkils skils = new PlayerSkils();
}
