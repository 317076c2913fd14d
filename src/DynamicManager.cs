/*
 * A singleton holding the shared direction and speed by which every Dynamic object moves each
 * frame while the game runs.
 */
using UnityEngine;

public class DynamicManager : Singleton.Singleton<DynamicManager>
{
    public float Speed = 0f;
    public Vector3 Direction;
}
