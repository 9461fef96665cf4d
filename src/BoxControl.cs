/*
 * Runs one loading box. It hands out slot positions for incoming fuel and collects the pieces that
 * touch it. Once it holds size pieces, it travels to the boiler load point, opens the door, sends
 * each piece to the boiler and returns home. LevelManager calls Move every frame and reserves
 * slots through GetEndPoint. FillPoints must have run before any slot is handed out, because it
 * builds pointsFuel and records the home position.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxControl : MonoBehaviour, IMoving
{
    /// <summary>
    /// Slot count. FillPoints lays out grids only for 4 (2 by 2) and 6 (3 by 2); any other value
    /// leaves every slot at the zero offset.
    /// </summary>
    [SerializeField] private int size = 4;
    [SerializeField] private float speed = 3f;        // скорость движения ящиков
    [SerializeField] private float distance = 0.1f;   // дистанция сближения
    /// <summary>
    /// Slots handed out by GetEndPoint so far, which can run ahead of the pieces actually stored in
    /// fuels.
    /// </summary>
    private int countPiece;
    private int boxID = -1;      // если - 1 в ящике нет кусков , можно загружать.
    private int fuelID = -1;     // если - 1 в ящике нет кусков , можно загружать.
    private LevelManager levelManager;

    private List<Vector3> _path = new List<Vector3>();
    private Vector3[] pointsFuel;
    private bool isMoving = false;
    private Vector3 target;
    private int currentPoint;
    private List<FuelData> fuels = new List<FuelData>();
    /// <summary>
    /// Set when fuels reaches size. While it is set, OnTriggerEnter ignores fuel and
    /// LevelManager.CheckFuelBox skips this box.
    /// </summary>
    private bool isFull = false;
    private float x_pos;    // смещение ящика.
    private Vector3 boxPos;  // конечная точка на плите
    public int CountPieces => countPiece;
    public int FuelID => fuelID;
    public int BoxID => boxID;
    public Pair ID_SZ => new Pair(boxID, size);
    public bool IsFull => isFull;

    #region IMoving
    // --- алгоритм движения ---
    public void Move()
    {
        if (isMoving)
        {
            // Only the horizontal distance counts, so a target at another height is reached by the
            // snap below, which also takes the target's y.
            Vector3 dir = target - transform.position;
            dir.y = 0f;

            if (dir.magnitude < distance)
            {
                transform.position = target;
                currentPoint++;
                if (currentPoint < _path.Count)
                {
                    target = _path[currentPoint];
                }
                else
                {
                    isMoving = false;
                    if (isFull)
                    {
                        // A full box whose path ends at its home point is treated as already
                        // unloaded, so the door is not opened.
                        if ((transform.position - boxPos).magnitude < 0.1f)
                        {
                            isFull = false;
                            return;
                        }
                        // Door time scales with box size: 0.5 * 4 gives 2 seconds and 0.5 * 6
                        // gives 3.
                        EffectSignals.RaiseDoorOpen(0.5f * size);   // открываем затвор ящика
                        Invoke("TransmiteTails", 0.5f); // передаем сырье в котел.
                    }
                }
            }
            else
            {
                // The step is proportional to the remaining offset, so the box slows as it nears
                // the target instead of moving at constant speed.
                transform.position += dir * speed * Time.deltaTime;
            }
        }
    }
    #endregion

    #region MonoBehaviour

    private void Start()
    {
        // The delay gives the entry path started by LevelManager time to finish, since whatever
        // position the box holds at that moment becomes its home.
        Invoke("FillPoints", 1.5f);
    }

    // -- Заполняем в ящик точки --
    private void FillPoints()
    {
        x_pos = transform.position.x;
        boxPos = transform.position;

        // Slot offsets are local to the box. For size 4, i % 2 and i / 2 give x of -0.5 or 0.5 and
        // y of -0.5 or 0.5. Size 6 shifts x by another 0.5, so its three columns sit at -1, 0 and
        // 1.
        Vector3 position = Vector3.zero;
        position.x -= 0.5f;
        position.y -= 0.5f;
        position.z += 0.4f;
        if (size == 6)
        {
            position.x -= 0.5f;
        }

        pointsFuel = new Vector3[size];

        switch (size)
        {
            case 4:
                for (int i = 0; i < size; i++)
                {
                    pointsFuel[i] = new Vector3(position.x + i % 2, position.y + i / 2, position.z);
                }
                break;
            case 6:
                for (int i = 0; i < size; i++)
                {
                    pointsFuel[i] = new Vector3(position.x + i % 3, position.y + i / 3, position.z);
                }
                break;
        }
    }
    #endregion

    #region --- Методы ---
    public void SetLevelManager(LevelManager lm)
    {
        levelManager = lm;
    }

    public void SetFuelID(int id)
    {
        fuelID = id;
    }

    public void SetID(int id)
    {
        boxID = id;
    }

    public void SetParams(Vector3[] path)
    {
        _path.Clear();
        for (int i = 0; i < path.Length; i++)
        {
            _path.Add(path[i]);
        }

        // Reading _path[0] means an empty path throws, and a new path replaces any trip in
        // progress.
        target = _path[0];
        currentPoint = 0;
        isMoving = true;
    }

    // положить в ящик кусок
    public void AddPiece(FuelData fd)
    {
        // The first piece fixes the fuel type when CheckFuelBox has not already set it.
        if (fuelID == -1)
        {
            fuelID = fd.ID;
        }
        fuels.Add(fd);
        fd.gameObject.transform.parent = transform;
        if (fuels.Count == size)  //  ящик полный -- передаем кусочки в закрома.
        {
            isFull = true;

            Vector3 position = transform.position;

            // The first waypoint keeps x and z and only takes the load point's height, so Move
            // snaps the box to that height at once and then slides it to the load point.
            SetParams(new Vector3[]
            {
                new Vector3( position.x, levelManager.KotelLoadPoint.y, position.z),
                levelManager.KotelLoadPoint
            });
        }
    }

    // дай очередную точку конечную для перемещения в ящике
    public Vector3 GetEndPoint()
    {
        // The returned point is the slot's world position with the box at its place, fixed at call
        // time. Vector3.zero means no slot is left.
        if (countPiece < size)
        {
            Vector3 pos = pointsFuel[countPiece] + boxPos;
            countPiece++;
            return pos;
        }
        return Vector3.zero;
    }

    #endregion


    #region --- Триггеры ---

    private void OnTriggerEnter(Collider other)
    {       
        // The sound plays before the checks below, so it is heard even for pieces that are then
        // ignored.
        if (other.CompareTag("Fuel") && !isFull)
        {
            EffectSignals.RaisePlaySound(1);      // SFX Шара на сцене
            FuelData fd = other.gameObject.GetComponent<FuelData>();
            // A piece already parented here has been added, and one marked InKotel is on its way
            // to the boiler; both are skipped so fuels does not get them twice.
            if (fd.gameObject.transform.parent == transform)
            {
                return;
            }
            if (fd.InKotel)
            {
                return;
            }
            print($"Box => {name} id={boxID}     fuel => {other.name}    count={countPiece}");
            AddPiece(fd);
        }
    }

    private void TransmiteTails()
    {
        Vector3 kotelPoint = levelManager.KotelPoint;

        // Walking from the end lets RemoveAt drop entries without shifting those still to be
        // visited.
        for (int i = fuels.Count; i > 0; i--)
        {
            if (fuels[i - 1] != null)
            {
                fuels[i - 1].SetToKotel();
                fuels[i - 1].SetPath(new Vector3[]
                {
                    kotelPoint
                });
                fuels[i - 1].gameObject.transform.parent = null;
                fuels.RemoveAt(i - 1);
            }
            new WaitForSeconds(0.25f);
        }
        // Resetting these makes the box count as empty again, so CheckFuelBox can claim it for any
        // fuel type.
        countPiece = 0;
        isFull = false;
        fuelID = -1;

        // The way home first moves along x back to the recorded home x, keeping the current height
        // and depth, and then goes to the home point itself.
        Vector3 pos = transform.position;
        SetParams(new Vector3[]
        {
            new Vector3(x_pos, pos.y, pos.z),
            boxPos
        });
    }

    #endregion
}
