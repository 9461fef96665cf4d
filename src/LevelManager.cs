/*
 * Sets up a level and drives its moving objects: Update calls Move on every registered IMoving
 * each frame. Start reads the box and fuel counts from the player's skills and the win target from
 * the level, then builds the boxes after half a second. Boxes get slots through CheckFuelBox, and
 * the boiler reports through CheckWin and ViewLoss. Objects leave the movement list either
 * directly or through the OnSendMovObject signal.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelManager : MonoBehaviour
{
    [SerializeField] private GameObject[] fuelPieces;  // массив игровых кусков топлива
    [SerializeField] private GameObject[] boxPrefabs;  // массив префабов - контейнеров
    [SerializeField] private Transform kotelLoadPoint;   // точка загрузки в котел
    [SerializeField] private Transform kotel;   // точка полностью в котле
    [SerializeField] private LevelUI levelUI;   // UI на сцене

    private List<IMoving> listMovings = new List<IMoving>();  // список передвигаемых объектов
    private List<BoxControl> boxControls = new List<BoxControl>();  // список контейнеров для загрузки топриа    
    private int currentMaxPieces = 3;
    private int currentGold;
    private int current100grad;
    private int currentBoxCount = 2;
    private int currentBoxMax = 2;
    private int conditionWinTermo = 10;
    private SimpleLevel level;
    private bool isLoss;
    private bool isWin;

    public Vector3 KotelLoadPoint => kotelLoadPoint.position;
    public Vector3 KotelPoint => kotel.position;
    #region MonoBehaviour
    private void OnEnable()
    {
        EffectSignals.OnSendMovObject += RemoveMoveObject;        
    }

    private void OnDisable()
    {
        EffectSignals.OnSendMovObject -= RemoveMoveObject;
    }

    private void Start()
    {
        // Both counts come from the player's skills, so GenerateBox and GetPiecesFuels follow
        // them.
        currentBoxCount = GameManager.Instance.currentPlayer.skils.countBox;   // количество ящиков
        currentMaxPieces = GameManager.Instance.currentPlayer.skils.countFuel;   // количество кусков топлива
        // Without level data, the default target of 10 seconds stays in place.
        level = LevelInfo.GetLevel(GameManager.Instance.currentPlayer.currentLevel);
        if (level != null)
        {
            conditionWinTermo = level.TermoTime;
        }
        Invoke("GenerateBox", 0.5f);

        levelUI.ViewConditions(1, $"Tемп. воды {current100grad}/{conditionWinTermo}");
        levelUI.ViewConditions(2, "");
    }
    #endregion

    #region Геренация ящиков
    // -- геренация ящиков для заполнения  -----
    private void GenerateBox()
    {
        int typeBox = 0;   // тип контейнера 
        Vector3 position;
        // Box counts other than 2, 3 or 4 create no boxes. Each box spawns at z -1.55 and is sent
        // one unit forward to z -2.55.
        switch (currentBoxCount) // 2 3 4
        {
            case 2:
                for (int i = 0; i < currentBoxCount; i++)
                {
                    if(i == 1 && currentBoxMax > 1)
                    {
                        typeBox = 1;
                    }
                    // Prefab 1 is shifted one unit right, so with two boxes the x positions are -6
                    // and -2.5.
                    position = new Vector3(-6 + i * 2.5f + typeBox, 2, -1.55f);
                    BoxControl box = Instantiate(boxPrefabs[typeBox], position, Quaternion.identity).GetComponent<BoxControl>();
                    if (box != null)
                    {
                        box.SetParams(new Vector3[]
                        {
                            new Vector3(-6 + i * 2.5f + typeBox, 2, -2.55f),
                        });
                        box.SetLevelManager(this);
                        box.SetID(i);
                        AddMoveObject(box);
                        boxControls.Add(box);
                    }
                }
                break;
            case 3:
                for (int i = 0; i < currentBoxCount; i++)
                {
                    if (i == 1 && currentBoxMax > 1)
                    {
                        typeBox = 1;
                    }
                    if (i == 2 && currentBoxMax > 1)
                    {
                        // Integer Random.Range excludes the top value, so the third box uses
                        // prefab 0 or 1.
                        typeBox = Random.Range(0, 2);
                    }
                    position = new Vector3(-6 + i * 2.5f + typeBox, 2, -1.55f);
                    if (i == 2 && currentBoxMax > 1)
                    {
                        // The shift cancels the type offset: type 0 gives -1 + 1.5 + 1 and type 1
                        // gives 0 + 1.5 + 0, so the third box always lands at x 1.5.
                        position.x += 1.5f + (1 - typeBox);
                    }
                    BoxControl box = Instantiate(boxPrefabs[typeBox], position, Quaternion.identity).GetComponent<BoxControl>();
                    if (box != null)
                    {
                        box.SetParams(new Vector3[]
                        {
                            new Vector3( position.x, 2, -2.55f),
                        });
                        box.SetLevelManager(this);
                        box.SetID(i);
                        AddMoveObject(box);
                        boxControls.Add(box);
                    }
                }
                break;
            case 4:
                for (int i = 0; i < currentBoxCount; i++)
                {
                    // All four boxes use prefab 0, at x -6, -3.5, -1 and 1.5.
                    position = new Vector3(-6 + i * 2.5f, 2, -1.55f);
                    BoxControl box = Instantiate(boxPrefabs[0], position, Quaternion.identity).GetComponent<BoxControl>();
                    if (box != null)
                    {
                        box.SetParams(new Vector3[]
                        {
                            new Vector3(-6 + i*2.5f, 2, -2.55f),
                        });
                        box.SetLevelManager(this);
                        box.SetID(i);
                        AddMoveObject(box);
                        boxControls.Add(box);
                    }
                }
                break;
        }
    }
    #endregion

    private void Update()
    {
        foreach (IMoving m in listMovings)
        {
            m.Move();
        }
    }

    public void AddMoveObject(IMoving movOb)
    {
        listMovings.Add(movOb);
    }
    public void RemoveMoveObject(IMoving movOb)
    {
        listMovings.Remove(movOb);
    }

    // проперка наличия ящика с определенным топливом
    public bool CheckFuelBox(FuelData fuel, out Vector3 point)
    {
        point = Vector3.zero;
        //   определяем наличие не полных ящиков  с топливом для загрузки в котел
        for (int i = 0; i < boxControls.Count; i++)
        {
            // A box already taking this fuel type is preferred, and GetEndPoint reserves one of
            // its slots. If that box has no slot left, the method returns false without looking at
            // other boxes.
            if (!boxControls[i].IsFull && boxControls[i].FuelID == fuel.ID)
            {
                point = boxControls[i].GetEndPoint();
                return point != Vector3.zero;
            }
        }
        //  определяем наличие пустых ящиков для загрузки в котел
        for (int i = 0; i < boxControls.Count; i++)
        {
            // Otherwise the first box with no reserved slots is claimed for this fuel type.
            if (!boxControls[i].IsFull && boxControls[i].CountPieces == 0)
            {
                boxControls[i].SetFuelID(fuel.ID);
                point = boxControls[i].GetEndPoint();
                return point != Vector3.zero;
            }
        }
        return false;
    }

    public GameObject[] GetPiecesFuels()
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            // Integer Random.Range excludes the top value, so with countFuel 3 only prefabs 0 to 2
            // are used, and fuelPieces must hold at least that many.
            int num = Random.Range(0, currentMaxPieces);            
            GameObject _go = Instantiate(fuelPieces[num]);
            // Each piece is registered for movement when it is created, before it has a path.
            AddMoveObject(_go.GetComponent<FuelData>());
            list.Add(_go);
        }
        return list.ToArray();
    }

    public void SetGold(int zn) => currentGold = zn;

    public void CheckWin(int count100gradus)
    {
        current100grad = count100gradus;
        levelUI.ViewConditions(1, $"Tемп. воды {current100grad}/{conditionWinTermo}");

        // The target must be exceeded: with TermoTime 10, the win comes on the eleventh
        // consecutive second at 100 degrees. isWin limits the gold award and the save to one time.
        if (current100grad > conditionWinTermo && !isWin)
        {
            if (level != null)
            {
                currentGold += level.Gold;
            }
            levelUI.ViewWinPanel(currentGold);
            GameManager.Instance.currentPlayer.totalGold += currentGold;
            if(level != null && GameManager.Instance.currentPlayer.maxLevel < level.Level)
            {
                GameManager.Instance.currentPlayer.maxLevel = level.Level;
            }
            GameManager.Instance.SaveGame();    
            isWin = true;
        }
    }
    
    public void ViewLoss(int zn)
    {
        // Only the first loss is shown.
        if (!isLoss)
        {
            levelUI.ViewLossPanel(current100grad, currentGold, zn);
            isLoss = true;
        }
    }

    public void ViewCondition(int n, string s)
    {
        levelUI.ViewConditions(n, s);        // условия выигрыша
    }
}
