/*
 * When its object starts, calls Nessie.SelfDestruct, which ends the first minigame and destroys
 * Nessie's GameObject.
 */
using UnityEngine;

public class SelfDestructHandler : MonoBehaviour
{
    public void Start()
    {
        Nessie.Instance.SelfDestruct();
    }
}
