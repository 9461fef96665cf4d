/*
 * Moves a selection box toward the pointer and, on each click, sends the fuel pieces inside it to
 * containers for coins. Awake enables the input actions and subscribes the click handler. Start
 * applies the player's extra clicks and box size. Update steers the body and runs down the
 * cooldown that reopens clicking. An allowed click spends one of a limited number of clicks,
 * gathers FuelData in the box and asks LevelManager for a target for each piece. It then pays
 * coins per fuel id according to how many pieces of that id were sent. Click count, cooldown and
 * coin total go to the UI as Pair messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class RectMovement : MonoBehaviour
{
    // Скорость перемещения прямоугольника
    [SerializeField]
    [Range(1f, 20f)]
    private float speed = 1f;

    /// <summary>
    /// Cooldown in seconds after a click; Update sends the remaining time to the UI in hundredths.
    /// </summary>
    [SerializeField]
    [Range(0.1f, 2f)]
    private float clickDelay = 2f;

    // Уровень управления
    [SerializeField]
    private LevelManager levelManager;

    // Ссылка на камеру, которая влияет на перемещение
    [SerializeField]
    private Camera _playerCamera;

    // Действие перемещения (позиция указателя)
    [SerializeField]
    private InputActionReference moveAction;

    // Действие клика
    [SerializeField]
    private InputActionReference clickAction;

    // Слой, для окружающих оъектов, указывающих на наличие топлива в прямоугольнике
    [SerializeField]
    private LayerMask _fuelLayerMask;

    // Список с кусочками топлива, попавшими в выделенную зону
    private List<FuelData> fuels = new List<FuelData>();

    // Массив хранения попаданий в зону
    private Collider[] _hitColliders = new Collider[50];

    // Отображаемый вектор перемещения
    private Vector2 inputVector;

    // Твердое тело (жесткий скелет)
    private Rigidbody rb;

    // Размер селекционной зоны
    private Vector3 _selectionBoxSize;

    // Таймер отположенного клика
    private float timer = 1f;

    // Флаг запрета клика
    private bool isNotClick = false;

    // Счетчик кликов
    private int countClick = 20;

    /// <summary>
    /// Coins paid for one fuel id, indexed by how many pieces of that id went out in a single
    /// click. Three pieces earn 5, and 11 or more earn nothing because the index falls outside the
    /// table.
    /// </summary>
    private int[] ManyForTail = new int[] { 0, 1, 3, 5, 8, 10, 15, 20, 30, 50, 100 };

    private int countCoins = 0;

    private void Awake()
    {
        // Узнать свой компонент жесткого тела
        rb = GetComponent<Rigidbody>();
        if (moveAction != null)
            moveAction.action.Enable();
        if (clickAction != null)
        {
            clickAction.action.Enable();
            // Подписаться на нажатие кнопки управления
            clickAction.action.performed += OnMouseClick;
        }
        // Clicks are gated by isNotClick, which starts false, so this first countdown only feeds
        // the UI display.
        timer = clickDelay;
    }

    private void OnDestroy()
    {
        // Unsubscribes from the same action so that a destroyed object stops receiving click
        // callbacks.
        if (clickAction != null)
            clickAction.action.performed -= OnMouseClick;
    }

    private void OnMouseClick(InputAction.CallbackContext context)
    {
        if (!isNotClick)
        {
            // The counter is checked before it is decremented, so the click after the last allowed
            // one records the coins and ends the level as a loss. For example, at countClick 1 a
            // click still works and leaves 0, and the next click triggers the loss.
            if (countClick <= 0)
            {
                levelManager.SetGold(countCoins);
                levelManager.ViewLoss(1);
                return;
            }
            // Blocks further clicks until Update has run the timer down to zero.
            isNotClick = true;
            timer = clickDelay;
            countClick--;
            SendCountClick();
            EffectSignals.RaisePlaySound(SoundType.Click);
            CheckFuelTails();
            if (fuels.Count > 0)
            {
                List<StatCounter> stat = new List<StatCounter>();
                int addCoins = 0;
                foreach (FuelData fl in fuels)
                {
                    // Only pieces for which LevelManager returns a target position are moved and
                    // counted; the rest stay where they are.
                    if (levelManager.CheckFuelBox(fl, out Vector3 vec))
                    {
                        // Detaches the piece from its conveyor's list and from the transform
                        // hierarchy, then sends it along a one-point path to the target.
                        LentaControl lentaControl = fl.transform.parent.gameObject.GetComponent<LentaControl>();
                        if (lentaControl != null)
                        {
                            lentaControl.RemoveTail(fl.gameObject);
                        }
                        fl.transform.parent = null;
                        fl.SetPath(new Vector3[] { vec });
                        // Tallies pieces per fuel id with a linear search. Ids 2, 2, 5 give counts
                        // 2 and 1, which pay ManyForTail[2] + ManyForTail[1] = 1 + 1 = 2 coins.
                        bool first = true;
                        foreach (StatCounter stcr in stat)
                        {
                            if (stcr.id == fl.ID)
                            {
                                stcr.count++;
                                first = false;
                                break;
                            }
                        }
                        if (first)
                        {
                            stat.Add(new StatCounter(fl.ID, 1));
                        }
                    }
                }
                foreach (StatCounter stcr in stat)
                {
                    if ((stcr.count >= 0) && (stcr.count < ManyForTail.Length))
                    {
                        addCoins += ManyForTail[stcr.count];
                    }
                }
                countCoins += addCoins;
                EffectSignals.RaiseSendPairUI(new Pair(6, countCoins));
                // Each click that finds pieces resends the running total, tagged 6, to the UI and
                // to LevelManager.
                levelManager.SetGold(countCoins);
            }            
        }
    }

    private void Start()
    {
        // Allows a base of 20 clicks plus the player's extra-click upgrade count.
        countClick = 20 + GameManager.Instance.currentPlayer.skils.countDopClick;
        int size = GameManager.Instance.currentPlayer.skils.countSize;
        // Size 2 widens the box along x, and size 3 also along z. Any other value keeps the scale
        // the object already has.
        if (size == 1)
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        if (size == 2)
            gameObject.transform.localScale = new Vector3(1.5f, 1, 1);
        if (size == 3)
            gameObject.transform.localScale = new Vector3(1.5f, 1, 1.5f);
        // Sends the initial click count, delay and coin values to the UI after one second.
        Invoke("SendDelay", 1f);
    }

    // пересылка количества кликов
    private void SendCountClick()
    {
        EffectSignals.RaiseSendPairUI(new Pair(3, countClick));
    }

    private void SendDelay()
    {
        SendCountClick();
        EffectSignals.RaiseSendPairUI(new Pair(5, (int)(clickDelay * 100f)));
        EffectSignals.RaiseSendPairUI(new Pair(6, countCoins));
    }

    // Метод жизненных циклов вызывается приблизительно 60 раз в секунду
    private void Update()
    {
        // перемещать прямоугольник в сторону указателя
        HandleInput();

        // While the timer is running, its value goes to the UI each frame. Once it reaches zero or
        // below, clicking is allowed again.
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            // пересылка значения задержки между кликами
            EffectSignals.RaiseSendPairUI(new Pair(4, (int)(timer * 100f)));
        }
        else
        {
            isNotClick = false;
        }
    }

    // проверить, какие хвосты топлива в прямоугольнике
    private void CheckFuelTails()
    {
        fuels.Clear();
        var pos = transform.position;
        var rot = transform.rotation;

        // The test box is 1.5 times the object's scale. A scale of (1.5, 1, 1) gives a 2.25 by 1.5
        // by 1.5 box, centred on the object and rotated with it.
        _selectionBoxSize = transform.localScale * 1.5f;
        // Fills the preallocated 50-slot array, so at most 50 colliders are considered per click.
        var hitCount = Physics.OverlapBoxNonAlloc(pos, _selectionBoxSize / 2f, _hitColliders, rot, _fuelLayerMask);
        for (int i = 0; i < hitCount; i++)
        {
            var col = _hitColliders[i];
            // A collider can overlap the box while its centre lies outside it, so only colliders
            // whose bounds centre is inside are kept.
            if (IsPointInsideBox(col.bounds.center, pos, _selectionBoxSize, rot))
            {
                FuelData tip = col.GetComponent<FuelData>();
                if (tip != null)
                    fuels.Add(tip);
            }
        }
    }

    private bool IsPointInsideBox(Vector3 point, Vector3 boxCenter, Vector3 boxSize, Quaternion boxRotation)
    {
        // Преобразуем точку в локальные координаты прямоугольника
        Vector3 localPoint = point - boxCenter;
        // Rotating the offset by the inverse rotation expresses it along the box's own axes, so
        // each axis can be compared with half the size.
        Vector3 transformedPoint = Quaternion.Inverse(boxRotation) * localPoint;

        // Проверяем, находится ли точка внутри границ прямоугольника
        bool insideX = Mathf.Abs(transformedPoint.x) <= boxSize.x / 2f;
        bool insideY = Mathf.Abs(transformedPoint.y) <= boxSize.y / 2f;
        bool insideZ = Mathf.Abs(transformedPoint.z) <= boxSize.z / 2f;

        return insideX && insideY && insideZ;
    }


    // Метод управления движением прямоугольника
    void HandleInput()
    {
        if (moveAction != null)
        {
            // Узнать позицию указателя
            inputVector = moveAction.action.ReadValue<Vector2>();
            // Экранная точка указателя
            Vector3 vct = new Vector3(inputVector.x, inputVector.y,
                _playerCamera.transform.position.z);

            // Получить мировое расстояние векторного перемещения указателя
            Vector3 direction = _playerCamera.ScreenToWorldPoint(vct)
                - transform.position;
            // Создать перемещения направления и силы
            direction = direction.normalized;
            // The force is kept in the horizontal plane. Because y is cleared after normalising,
            // the velocity change is smaller than speed when the pointer's world point is above or
            // below the box.
            direction.y = 0f;
            // Добавить передачу прямоугольнику моментальной силы
            rb.AddForce(direction * speed, ForceMode.VelocityChange);
        }
    }

}
