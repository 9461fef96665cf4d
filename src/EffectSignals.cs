/*
 * Static event hub that lets game objects signal the UI, sound, doors and LevelManager without
 * holding references to each other. Each Raise method does nothing when no handler is subscribed.
 */
using System;
using UnityEngine;

public static class EffectSignals
{
    public static Action<Pair> OnSendPairUI;
    public static Action<Vector3> OnSendPos;
    public static Action<IMoving> OnSendMovObject;
    public static Action<float> OnDoorOpen;
    public static Action<int> OnPlaySound;

    public static void RaisePlaySound(int clip)
    {
        OnPlaySound?.Invoke(clip);
    }

    public static void RaiseDoorOpen(float delay)
    {
        OnDoorOpen?.Invoke(delay);
    }

    public static void RaiseSendPairUI(Pair pair)
    {
        OnSendPairUI?.Invoke(pair);
    }

    public static void RaiseSendPos(Vector3 pos)
    {
        OnSendPos?.Invoke(pos);
    }

    public static void RaiseSendMovObject(IMoving moving)
    {
        OnSendMovObject?.Invoke(moving);
    }
}

/// <summary>
/// Carries a channel number and an integer. LevelUI reads ID 1 as water temperature, 2 as burn
/// time, and 3 to 6 as click and money values.
/// </summary>
public class Pair
{
    private int _id;
    private int _value;

    public Pair() { }
    public Pair(int id, int value)
    {
        _id = id;
        _value = value;
    }

    public int ID => _id;
    public int Value => _value;
}
