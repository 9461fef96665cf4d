/*
 * Turns on the motor of this object's HingeJoint whenever any box raises OnDoorOpen, and turns it
 * off again after the delay that the signal carries.
 */
using UnityEngine;

public class DoorOpenControl : MonoBehaviour
{
    private HingeJoint hinge;

    private void Awake()
    {
        hinge = GetComponent<HingeJoint>();
    }

    private void OnEnable()
    {
        EffectSignals.OnDoorOpen += DoorOpen;
    }
    private void OnDisable()
    {
        EffectSignals.OnDoorOpen -= DoorOpen;
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    // открываем дверь  на определенное врем
    private void DoorOpen(float delay)
    {
        hinge.useMotor = true;
        Invoke("DoorClose", delay);
    }

    private void DoorClose()
    {
        hinge.useMotor = false;
    }
}
