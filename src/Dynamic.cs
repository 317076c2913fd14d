using UnityEngine;

public class Dynamic : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if(GameManager.Instance.IsRunning)
        {
            // Moves in world space at the shared direction and speed. It stands still while the
            // story pauses.
            transform.position += DynamicManager.Instance.Direction * DynamicManager.Instance.Speed * Time.deltaTime;
        }
    }
}
