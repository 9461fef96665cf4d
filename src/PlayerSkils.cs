/// <summary>
/// Stores the player's upgrade counts and converts them to and from a '#'-separated text form.
/// </summary>
[System.Serializable]
public class PlayerSkils
{
    // Дополнительные улутшения игрока
    public int countFuel = 3;
    public int countDopClick;
    public int countLenta = 2;
    public int countBox = 2;
    public int countSize = 1;

    public PlayerSkils()
    {

    }

    public PlayerSkils(string csv)
    {
        // Empty pieces are dropped, so "4##" yields one number, and with fewer than five numbers
        // every field takes its default.
        string[] numbers = csv.Split('#',
            System.StringSplitOptions.RemoveEmptyEntries);
        if (numbers.Length >= 5)
        {
            // A field that fails to parse falls back to the same value as its initialiser. For
            // example, "5#x#2#2#1" gives countFuel 5 and countDopClick 0.
            if (int.TryParse(numbers[0], out int n1))
            {
                countFuel = n1;
            }
            else
            {
                countFuel = 3;
            }
            if (int.TryParse(numbers[1], out int n2))
            {
                countDopClick = n2;
            }
            else
            {
                countDopClick = 0;
            }
            if (int.TryParse(numbers[2], out int n3))
            {
                countLenta = n3;
            }
            else
            {
                countLenta = 2;
            }
            if (int.TryParse(numbers[3], out int n4))
            {
                countBox = n4;
            }
            else
            {
                countBox = 2;
            }
            if (int.TryParse(numbers[4], out int n5))
            {
                countSize = n5;
            }
            else
            {
                countSize = 1;
            }
        }
        else
        {
            countFuel = 3;
            countLenta = 2;
            countDopClick = 0;
            countBox = 2;
            countSize = 1;
        }
    }

    /// <summary>
    /// Writes the fields in the order the constructor reads them, with a trailing separator. The
    /// default object gives "3#0#2#2#1#", which parses back unchanged because the empty last piece
    /// is skipped.
    /// </summary>
    public string ToCsvString(char sim = '#')
    {
        return $"{countFuel}{sim}{countDopClick}{sim}{countLenta}{sim}{countBox}" +
            $"{sim}{countSize}{sim}";
    }
}
