/*
 * Holds a static table of five levels, each with a level number, a time in seconds and a gold
 * amount, and returns one by zero-based index. GetLevel fills the shared list on its first call
 * and returns null for any index outside the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelInfo : MonoBehaviour
{
    public static List<SimpleLevel> levels = new List<SimpleLevel>();

    public static SimpleLevel GetLevel(int num)
    {
        if (levels.Count == 0)
        {
            GenerateLevels();
        }

        // The index is zero-based: GetLevel(0) gives level 1 with 10 seconds and 100 gold, and
        // GetLevel(5) or GetLevel(-1) gives null.
        if ((num >= 0) && (num < levels.Count))
        {
            return levels[num];
        }

        return null;
    }
    
    // Заполнить список уровней
    private static void GenerateLevels()
    {
        // первый
        levels.Add(new SimpleLevel(1, 10, 100));
        // второй
        levels.Add(new SimpleLevel(2, 20, 200));
        // третий
        levels.Add(new SimpleLevel(3, 30, 400));
        // четвертый
        levels.Add(new SimpleLevel(4, 60, 1000));
        // пятый
        levels.Add(new SimpleLevel(5, 120, 2000));
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

[System.Serializable]
public class SimpleLevel
{
    // Номер уровня
    private int level;
    
    // Время в секундах
    private int termoTime;

    // Количество золота 
    private int gold;

    public int Level { get { return level; } }
    public int Gold { get { return gold; } }
    public int TermoTime { get { return termoTime; } }

    public SimpleLevel()
    {
        
    }

    public SimpleLevel(int level, int termoTime, int gold)
    {
        this.level = level;
        this.termoTime = termoTime;
        this.gold = gold;
    }
}
