/*
 * Launches a bullet along its own up axis at a fixed speed on its first frame. When it hits an
 * object tagged "Nessie", it damages the Nessie singleton and destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bullet : MonoBehaviour
{
    [SerializeField] new private Rigidbody rigidbody;
    [SerializeField] private float speed = 20f;

    public Vector3 velocityDirection;

    // Start is called before the first frame update
    void Start()
    {
        // The direction comes from the pose it was spawned with. For example, speed 20 gives 20
        // units per second along transform.up.
        rigidbody.velocity = speed*transform.up;
    }

    private void OnCollisionEnter(Collision collision)
    {
       if(collision.gameObject.tag == "Nessie")
        {
            Nessie.Instance.Hurt();
            Destroy(gameObject);
        }

    }
}
