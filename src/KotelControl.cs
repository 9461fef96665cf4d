/*
 * Simulates the boiler. Fuel that falls in becomes a FireTail, and once a second UpdateParams
 * advances every tail, heats or cools the water, drives the steam effects and reports to the UI
 * and LevelManager. Win progress counts consecutive seconds at 100 degrees or more, and going
 * above 135 reports a loss.
 */
using System.Collections.Generic;
using UnityEngine;

public class KotelControl : MonoBehaviour
{
    [SerializeField] private LevelManager levelManager;
    [SerializeField] private ParticleSystem ps_Par;
    [SerializeField] private HingeJoint hinge;
    private int waterTemp = 30;
    private int fireTime;
    float timer = 1f;
    private float cool;
    private int count100gradus;
    List<FireTail> tails = new List<FireTail>();
    float coolCoef = 1f;

    private void Start()
    {
        SendFireTime();
        SendWaterTemp();
        ps_Par.Stop();
        hinge.useMotor = false;
    }

    private void Update()
    {
        // Counts down one second of real time, so every timer in UpdateParams is in whole seconds.
        if(timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            timer = 1f;
            UpdateParams();
        }
    }

    private void UpdateParams()
    {
        float koef = 1f;
        int tm = 0;
        // At 100 degrees or more, each burning piece adds only a quarter of its heat.
        if (waterTemp >= 100)   // тепловое отдача котла
        {
            koef = 0.25f;
        }

        float addTemp = 0;
        for (int i = 0; i < tails.Count; i++)
        {
            if (tails[i].IgnitionTimer > 0)
            {
                tails[i].IgnitionTimer -= 1;
            }
            else
            {
                if (tails[i].BurnTimer>0)
                {
                    tails[i].BurnTimer -= 1;
                    // Example: tails with GradusMult 1 and 0.8 burning below 100 add 1.8, which
                    // rounds to 2 degrees this second.
                    addTemp += tails[i].GradusMult * koef;
                    if (tm < tails[i].BurnTimer)
                    {
                        tm = tails[i].BurnTimer;
                    }
                }
            }
        }

        int res = Mathf.RoundToInt(addTemp);
        if (res > 0)
        {
            cool = 0f;
        }
        // With no heat, water above 100 loses a degree every second. At or below 100, cool gathers
        // 0.25 * coolCoef per second, so with coolCoef 1 the water loses one degree every 4
        // seconds.
        if(res == 0)
        {
            if(waterTemp > 100)
            {
                res= -1;
            }
            else
            {
                cool += 0.25f * coolCoef;
                if (cool >= 1f)
                {
                    cool = 0f;
                    res = -1;
                }
            }
        }
        waterTemp += res;
        EffectSignals.RaiseSendPairUI(new Pair(1, waterTemp));   // передаем температуру воды в UI

        if (waterTemp >= 100)
        {
            ps_Par.Play();
            hinge.useMotor = true;
            count100gradus++;
            levelManager.CheckWin(count100gradus);
            if(waterTemp > 135)
            {
                levelManager.ViewLoss(2);
            }
        }
        else
        {
            ps_Par.Stop();
            hinge.useMotor = false;
            // Dropping below 100 resets the counter, so a win needs an unbroken run of seconds.
            count100gradus = 0;
        }

        // Reports the longest remaining burn among the pieces that burned this second.
        fireTime = tm;
        EffectSignals.RaiseSendPairUI(new Pair(2, fireTime));   // передаем обратный отсчет в UI

        RemoveTails();
    }

    private void RemoveTails()
    {
        for (int i = tails.Count; i > 0; i--)
        {
            // A tail is dropped as soon as its burn time is used up, even if it is still igniting.
            // Its CoolCoef is then averaged into the boiler's own: 1 and 0.5 give 0.75.
            if (tails[i - 1].BurnTimer <= 0)
            {
                coolCoef = (coolCoef + tails[i - 1].CoolCoef) / 2;
                tails.RemoveAt(i - 1);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Fuel"))
        {
            FuelData fuel = other.gameObject.GetComponent<FuelData>();
            if (fuel != null)
            {
                // The cast cuts the times to whole seconds, so 2.7 becomes 2.
                tails.Add(new FireTail(
                    (int)fuel.TimeIgnition,
                    (int)fuel.TimeFire,
                    fuel.MultGradus,
                    fuel.CoolCoef
                    ));
                // Unregistering before Destroy keeps LevelManager.Update from reaching the
                // destroyed piece.
                levelManager.RemoveMoveObject(fuel);
                Destroy(fuel.gameObject);
            }
        }
    }

    // --- Методы --
    private void SendFireTime()
    {
        EffectSignals.RaiseSendPairUI(new Pair(2, fireTime));
    }

    private void SendWaterTemp()
    {
        EffectSignals.RaiseSendPairUI(new Pair(1, waterTemp));
    }
}

// класс хвоста огня
public class FireTail
{
    public int IgnitionTimer;
    public int BurnTimer;
    public float GradusMult;
    public float CoolCoef;

    public FireTail() { }
    public FireTail(int ignitionTimer, int burnTimer, float gradusMult, float coef)
    {
        IgnitionTimer = ignitionTimer;
        BurnTimer = burnTimer;
        GradusMult = gradusMult;
        CoolCoef = coef;
    }
}
