/*
 * Holds one fuel piece's burn parameters, which the boiler copies when the piece falls in. It also
 * moves the piece along a path when LevelManager calls Move each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class FuelData : MonoBehaviour, IMoving
{
    [SerializeField] private int id;
    [SerializeField] private float multGradus = 1f;
    [SerializeField] private float timeFire;
    [SerializeField] private float timeIgnition;
    [SerializeField] private float coolCoef = 1f;  // коэффициент охлаждения
    [SerializeField] private float speed = 5f;
    [SerializeField] private float distance = 0.1f;

    List<Vector3> _path = new List<Vector3>();
    bool isMoving;
    /// <summary>
    /// Set by the box just before it sends the piece to the boiler; BoxControl ignores pieces that
    /// carry it.
    /// </summary>
    private bool inKotel;
    Vector3 target;
    int currentPoint;

    public int ID => id;
    public float TimeFire => timeFire;
    public float TimeIgnition => timeIgnition;
    public float CoolCoef => coolCoef;
    public float MultGradus => multGradus;
    public bool InKotel => inKotel;
    public void Move()
    {
        if (isMoving)
        {
            Vector3 dir = target - transform.position;
            // Movement is horizontal only, and the target's height is applied by the snap once the
            // piece is within distance.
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
                }
            }
            else
            {
                transform.position += dir * speed * Time.deltaTime;
            }
        }
    }

    public void SetPath(Vector3[] path)
    {
        _path.Clear();
        for (int i = 0; i < path.Length; i++)
        {
            _path.Add(path[i]);
        }

        // An empty path throws here, and a new path replaces any trip in progress.
        target = _path[0];
        currentPoint = 0;
        isMoving = true;
    }

    public void SetToKotel()
    {
        inKotel = true;
    }
}
