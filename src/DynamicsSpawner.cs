/*
 * While the game runs, counts a random timer down. Each time it expires, it restarts the timer at
 * a value between min and max seconds and spawns a random prefab from Dynamics as a child of this
 * transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicsSpawner : MonoBehaviour
{
    [SerializeField] List<GameObject> Dynamics;
    [SerializeField] Transform parent;


    [SerializeField] float max = 2f;
    [SerializeField] float min = 1f;

    float timer;

    // Start is called before the first frame update
    void Start()
    {
        timer = Random.Range(min, max);
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.Instance.IsRunning)
        {
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                timer = Random.Range(min, max);
                // The integer Random.Range excludes its maximum, so Count always gives a valid
                // index. An empty list makes Dynamics[0] throw.
                var go = Instantiate(Dynamics[Random.Range(0, Dynamics.Count)], transform);
                // Local x and z are reset to the spawner's origin, and y is the prefab's own
                // offset moved by up to one unit either way. For example, prefab y 0.5 ends up
                // between -0.5 and 1.5.
                go.transform.localPosition = new Vector3(0, go.transform.localPosition.y + Random.Range(-1f, 1f), 0);
            }
        }
    }

}
