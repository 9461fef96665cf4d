/*
 * Creates conveyor belts from a prefab and registers each with LevelManager. One second after
 * Start it lays out empty belts, three along x for each unit of the player's conveyor count. After
 * that it spawns a belt loaded with fuel pieces whenever EffectSignals reports a spawn position.
 * Belt speed grows with the belt's z row.
 */
using UnityEngine;

public class SpawnLenta : MonoBehaviour
{
    // лента
    [SerializeField]
    private GameObject lentaPrefab;

    // Уровень управления
    [SerializeField]
    private LevelManager levelManager;

    // Счетчик начальных создаваемых лент
    private int countLenta = 2;

    private void OnEnable()
    {
        EffectSignals.OnSendPos += ReceivePosSpawn;
    }

    private void OnDisable()
    {
        EffectSignals.OnSendPos -= ReceivePosSpawn;
    }

    // получить позицию появления ленты
    private void ReceivePosSpawn(Vector3 newPos)
    {
        // Applies the same 6-unit shift that FreeLentaSpawn uses.
        newPos.x -= 6f; // за границей стола
        GameObject newLenta = Instantiate(lentaPrefab, newPos, Quaternion.identity);
        LentaControl lent = newLenta.GetComponent<LentaControl>();
        if (lent != null)
        {
            // Only belts spawned from a signal receive fuel pieces from LevelManager; the initial
            // belts start empty.
            lent.SetParams(1.0f + GetDopSpeed(newPos.z), levelManager.GetPiecesFuels());
            levelManager.AddMoveObject(lent);
        }
    }

    private void Start()
    {
        countLenta = GameManager.Instance.currentPlayer.skils.countLenta;
        Invoke("BeginGenerate", 1f);
    }

    private void BeginGenerate()
    {
        Vector3 startPosOne = transform.position;
        Vector3 startPosTwo = transform.position;
        Vector3 startPosThr = transform.position;
        // лента за границей стола
        startPosOne.x += 6f;
        // The offsets 6, 12 and 18 become 0, 6 and 12 after FreeLentaSpawn subtracts 6.
        startPosTwo.x += 12f;
        startPosThr.x += 18f;
        for (int i = 0; i < countLenta; i++)
        {
            // Rows use absolute z values -1, 0, 1 and so on, whatever the spawner's own z. With
            // two conveyors, six belts are created.
            startPosOne.z = -1 + i; // дальше или ближе
            FreeLentaSpawn(startPosOne);
            startPosTwo.z = -1 + i;
            FreeLentaSpawn(startPosTwo);
            startPosThr.z = -1 + i;
            FreeLentaSpawn(startPosThr);
        }
    }

    // несвязанный спаун лент
    private void FreeLentaSpawn(Vector3 newPos)
    {
        newPos.x -= 6f;
        GameObject newLenta = Instantiate(lentaPrefab, newPos, Quaternion.identity);
        LentaControl lent = newLenta.GetComponent<LentaControl>();
        if (lent != null)
        {
            lent.SetParams(1.0f + GetDopSpeed(newPos.z), new GameObject[] { });
            levelManager.AddMoveObject(lent);
        }
    }
    
    // метод прибавки скорости ленты
    private float GetDopSpeed(float zn)
    {
        // Truncates z toward zero, then adds 0.2 per unit: z = -1 gives speed 0.8, z = 0 gives 1.0
        // and z = 1.7 gives 1.2.
        return (int)zn * 0.2f;
    }

    // Метод жизненных циклов вызывается приблизительно 60 раз в секунду
    private void Update()
    {
        
    }
}
