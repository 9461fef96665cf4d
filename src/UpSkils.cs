/*
 * Runs the upgrade shop. It reads the player's gold and upgrade counts, lets buttons buy upgrades,
 * shows hover hints with prices, and writes everything back on EndEdit. Each button id encodes a
 * row in its tens digit (1 fuel, 2 extra clicks, 3 conveyors, 4 containers, 5 shovel size) and a
 * column in its units digit, which indexes that row's price table. Start links every HintButton to
 * this controller and marks as bought the leftmost columns matching upgrades the player already
 * owns beyond a new player's levels. Purchases change only local fields until EndEdit copies them
 * into the current player and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpSkils : MonoBehaviour
{
    /// <summary>
    /// Colour given to buttons once they count as bought.
    /// </summary>
    private Color colGreen = new Color(0.7f, 1f, 0.7f);
    private Color colRose = new Color(1f, 0.7f, 0.7f);

    //price        1   2    3    4     5    6     7
    private int[] priceFuel = new int[] { 50, 100, 200, 500, 1000, 2000, 3000 };
    private int[] priceLenta = new int[] { 200, 500, 2000 };
    private int[] priceSize = new int[] { 500, 1000 };
    private int[] priceBox = new int[] { 1000, 2000 };
    private int[] priceClick = new int[] { 100, 200, 300, 400, 500 };
    /// <summary>
    /// Hint labels indexed by row. Index 0 is blank, and index 6 is used only for button 51.
    /// </summary>
    private string[] names = new string[] { "",
        "вид топлива", "дополнительный сбор",
        "лента конвейера", "контейнер",
        "ширина лопаты", "длина лопаты"};

    // состояние апгрейдов
    private int countFuel = 3;          // вид необходимого топлива
    private int countLenta = 2;         // количество лент
    private int countBox = 2;           // количество контейнеров
    private int countSize = 1;          // размер ширины лопаты

    // дополнительные клики
    private int countDopClick = 0;

    // кнопки
    [SerializeField]
    private Button[] btnUps;

    // Текстовое поле для вывода количества монет
    [SerializeField]
    private Text txtGold;

    // Текстовое поле для вывода правил
    [SerializeField]
    private Text txtHint;

    // Панель правил
    [SerializeField]
    private GameObject hintPanel;

    // Список ссылок на кнопки назначений
    private List<HintButton> hintBtns = new List<HintButton>();

    // Коды купленных апгрейдов
    private List<int> boughtIds = new List<int>();

    // общее количество монет
    private int gold = 0;

    private void Start()
    {
        gold = GameManager.Instance.currentPlayer.totalGold;
        // Must run before the loop, because GetBoughtCount reads the counts this loads.
        ViewCurrentBtnStatus();
        for (int i = 0; i < btnUps.Length; i++)
        {
            // Buttons without a HintButton are skipped, so they get no hover hint and are never
            // marked bought.
            HintButton hintBtn = btnUps[i].gameObject.GetComponent<HintButton>();
            if (hintBtn != null)
            {
                hintBtn.SetUpSkils(this);
                hintBtns.Add(hintBtn);
                // купленные раньше апгрейды - первые в своей строке
                if (hintBtn.ID % 10 < GetBoughtCount(hintBtn.ID / 10))
                {
                    // For example, countFuel 5 against a starting 3 gives 2 owned, so ids 10 and
                    // 11 are marked and cannot be bought again.
                    UpdateButton(hintBtn.ID);
                }
            }
        }        
    }

    private void ViewCurrentBtnStatus()
    {
        txtGold.text = string.Format("Монеты : {0}", gold);

        countFuel = GameManager.Instance.currentPlayer.skils.countFuel;
        countDopClick = GameManager.Instance.currentPlayer.skils.countDopClick;
        countLenta = GameManager.Instance.currentPlayer.skils.countLenta;
        countBox = GameManager.Instance.currentPlayer.skils.countBox;
        countSize = GameManager.Instance.currentPlayer.skils.countSize;
    }
    
    // Количество купленных апгрейдов строки: сверх уровней нового игрока
    private int GetBoughtCount(int row)
    {
        // A fresh PlayerSkils supplies the starting levels, so these baselines follow its field
        // initialisers.
        PlayerSkils start = new PlayerSkils();
        switch (row)
        {
            case 1:
                return countFuel - start.countFuel;
            case 2:
                return countDopClick - start.countDopClick;
            case 3:
                return countLenta - start.countLenta;
            case 4:
                return countBox - start.countBox;
            case 5:
                return countSize - start.countSize;
            default:
                // Unknown rows count as nothing owned, so none of their buttons are pre-marked.
                return 0;
        }
    }

    private void Update()
    {
        
    }

    // нажатие кнопки
    public void OnUpBtnClick(int tp_lv)
    {
        int price = 0;

        // купленный апгрейд второй раз не продается
        if (boughtIds.Contains(tp_lv))
        {
            return;
        }

        // Узнать строку и столбец кнопки
        int row = tp_lv / 10;    // строка
        // Id 23 means row 2 (extra clicks) and column 3, priced at priceClick[3] = 400.
        int col = tp_lv % 10;    // столбец

        switch (row)
        {
            case 1:
                // топливо
                if (col < priceFuel.Length)
                {
                    price = priceFuel[col];
                }
                // If the column is past the end of the table, the price stays 0 and the purchase
                // costs nothing. Columns need not be bought in order.
                if (gold >= price)
                {
                    gold -= price;
                    // Each purchase adds exactly one level, whichever column was pressed.
                    countFuel++;
                    UpdateButton(tp_lv);
                }
                break;
            case 2:
                // клик
                if (col < priceClick.Length)
                {
                    price = priceClick[col];
                }
                if (gold >= price)
                {
                    gold -= price;
                    countDopClick++;
                    UpdateButton(tp_lv);
                }
                break;
            case 3:
                // лента
                if (col < priceLenta.Length)
                {
                    price = priceLenta[col];
                }
                if (gold >= price)
                {
                    gold -= price;
                    countLenta++;
                    UpdateButton(tp_lv);
                }
                break;
            case 4:
                // контейнер
                if (col < priceBox.Length)
                {
                    price = priceBox[col];
                }
                if (gold >= price)
                {
                    gold -= price;
                    countBox++;
                    UpdateButton(tp_lv);
                }
                break;
            case 5:
                // ширина лопаты
                if (col < priceSize.Length)
                {
                    price = priceSize[col];
                }
                if (gold >= price)
                {
                    gold -= price;
                    countSize++;
                    UpdateButton(tp_lv);
                }
                break;
            default:
                break;
        }
        // The gold text is refreshed even when a purchase was refused for lack of gold.
        txtGold.text = string.Format("Монеты : {0}", gold);
    }

    // закрашивание кнопки выбора
    private void UpdateButton(int id)
    {
        // The id is recorded before the search, so it counts as bought even when no HintButton has
        // it. Only the first matching button is recoloured.
        boughtIds.Add(id);
        for (int i = 0; i < hintBtns.Count; i++)
        {
            if (hintBtns[i].ID == id)
            {
                hintBtns[i].gameObject.GetComponent<Image>().color = colGreen;
                return;
            }
        }
    }

    // показ подсказки
    public void ViewHint(int type_lev)
    {
        hintPanel.SetActive(true);
        // Id 51 shows label 6 with priceSize[1] = 1000.
        txtHint.text = GetName(type_lev, GetPrice(type_lev));
    }

    // прекратить показ подсказки
    public void HideHint()
    {
        hintPanel.SetActive(false);
    }

    // Получить цену продверия 
    private int GetPrice(int tp_lv)
    {
        // Узнать номер строки
        int row = tp_lv / 10;    // строка
        int col = tp_lv % 10;    // столбец

        // Unknown rows and out-of-range columns give a price of 0.
        int price = 0;
        switch (row)
        {
            case 1:
                // топливо
                if (col < priceFuel.Length)
                {
                    price = priceFuel[col];
                }
                break;
            case 2:
                // клик
                if (col < priceClick.Length)
                {
                    price = priceClick[col];
                }
                break;
            case 3:
                // лента
                if (col < priceLenta.Length)
                {
                    price = priceLenta[col];
                }
                break;
            case 4:
                // контейнер
                if (col < priceBox.Length)
                {
                    price = priceBox[col];
                }
                break;
            case 5:
                // ширина лопаты
                if (col < priceSize.Length)
                {
                    price = priceSize[col];
                }
                break;
            default:
                break;
        }

        return price;
    }

    // Получить подсказку
    private string GetName(int tp_lv, int price)
    {
        // Узнать номер строки
        int row = tp_lv / 10;    // строка
        // Column 1 of row 5 takes the label at index 6. Every other id indexes names directly by
        // its row, which therefore must lie in 0 to 6.
        if ((row == 5) && ((tp_lv % 10) == 1))
        {
            row = 6;
        }

        return string.Format("+ {0} за {1} монет", names[row], price);
    }


    // вызывается при окончательной установке апгрейда
    public void EndEdit()
    {
        // Copies all local shop state into the current player at once and saves. Purchases exist
        // only in this component's fields until this runs.
        GameManager.Instance.currentPlayer.totalGold = gold;
        GameManager.Instance.currentPlayer.skils.countFuel = countFuel;
        GameManager.Instance.currentPlayer.skils.countDopClick = countDopClick;
        GameManager.Instance.currentPlayer.skils.countLenta = countLenta;
        GameManager.Instance.currentPlayer.skils.countBox = countBox;
        GameManager.Instance.currentPlayer.skils.countSize = countSize;

        GameManager.Instance.SaveGame();
    }
}
