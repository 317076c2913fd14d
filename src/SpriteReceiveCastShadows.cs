using UnityEngine;

public class SpriteReceiveCastShadows : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Shadow settings are applied once, to whatever Renderer is on this object.
        var renderer = GetComponent<Renderer>();
        renderer.receiveShadows = true;
        renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

    }

}
