/*
 * Destroys the whole GameObject of any collider that enters this trigger.
 */
using UnityEngine;

public class DynamicsDespawner : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }
}
