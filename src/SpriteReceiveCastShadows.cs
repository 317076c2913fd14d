using UnityEngine;

public class SpriteReceiveCastShadows : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Shadow settings are applied once, to whatever Renderer is on this object.
        var mat = GetComponent<Renderer>();
        mat.receiveShadows = true;
        mat.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

    }

}
