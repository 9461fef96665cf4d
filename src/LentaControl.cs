/*
 * Moves a conveyor belt along +x each frame, carrying the fuel pieces parented to it. On reaching
 * a DeadTrigger it unregisters and destroys its remaining pieces and itself. On a SpawnTrigger it
 * announces its position once.
 */
using System.Collections.Generic;
using UnityEngine;

public class LentaControl : MonoBehaviour, IMoving
{
    private float _speed = 1f;
    private List<GameObject> _tails = new List<GameObject>();
    private bool isDead;
    private bool isSpawn;
    void Start()
    {
        
    }

    // Параметры ленты  получаем из LevelManager
    public void SetParams(float speed, GameObject[] tails)
    {
        _speed = speed;
        Vector3 pos = new Vector3(0, 1, 0);  // нормальное положенте топлива над лентой
        pos.z = 0.2f;

        if (tails.Length != 0)
        {
            // Indices 0 to 5 are read, so a non-empty array needs at least six pieces. They sit
            // one unit apart, at local x from -2.5 to 2.5.
            for (int i = 0; i < 6; i++)
            {
                pos.x = -2.5f + i;
                tails[i].transform.parent = transform;
                tails[i].transform.localPosition = pos;
                _tails.Add(tails[i]);
            }
        }
    }

    // исключить кусок из списка
    public void RemoveTail(GameObject tail)
    {
        // Pieces taken off the belt are dropped from this list so that the belt's death does not
        // destroy them.
        _tails.Remove(tail);
    }

    public void Move()
    {
        transform.position += Vector3.right * _speed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DeadTrigger"))
        {
            if (isDead)
            {
                return;
            }
            isDead = true;
            for (int i = _tails.Count; i > 0; i--)
            {
                EffectSignals.RaiseSendMovObject(_tails[i-1].GetComponent<FuelData>());
                Destroy(_tails[i - 1]);
            }

            EffectSignals.RaiseSendMovObject(this);
            Destroy(gameObject);
        }
        if (other.CompareTag("SpawnTrigger"))
        {
            if (isSpawn)
            {
                return;
            }
            isSpawn = true;
            EffectSignals.RaiseSendPos(transform.position);
        }
    }
}
