/*
 * Fades the post-processing Volume on this GameObject to a sunset look over nine seconds. Execute
 * starts a coroutine that lerps the vignette intensity, the vignette's horizontal center and the
 * color filter from the cur* fields to the target fields. Start must fetch the Volume before
 * Execute runs. OnDestroy writes the cur* values back into the profile.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class SunDown : Singleton.Singleton<SunDown>
{
    private float intensity = 0.5f;
    private Vector2 center = new Vector2(0.1f, 0.5f);

    [ColorUsage(true, true)]
    public Color filter = new Color(135, 135, 135);
    private float curintensity = 0.293f;
    private Vector2 curcenter = new Vector2(0.5f, 0.5f);

    [ColorUsage(true, true)]
    public Color curfilter = new Color(255, 255, 255);

    Volume vol;

    private void Start()
    {
        vol = GetComponent<Volume>();        
    }

    public void Execute()
    {
        StartCoroutine(Exec());
    }

    private void OnDestroy()
    {
        Vignette vignette;
        vol.profile.TryGet(typeof(Vignette), out vignette);

        ColorAdjustments colorAdjustments;
        vol.profile.TryGet(typeof(ColorAdjustments), out colorAdjustments);
        colorAdjustments.colorFilter = new ColorParameter(curfilter);

        vignette.center = new Vector2Parameter(curcenter);
        vignette.intensity = new ClampedFloatParameter(curintensity, 0, 1);
    }

    IEnumerator Exec()
    {
        print ("exec");

        vol.profile.TryGet<Vignette>(typeof(Vignette), out Vignette vignette);
        vol.profile.TryGet<ColorAdjustments>(typeof(ColorAdjustments), out ColorAdjustments colorAdjustments);

        // Stores the profile's current filter as the fade's starting point, so OnDestroy restores
        // this value and not the field's initial one.
        curfilter = colorAdjustments.colorFilter.value;

        float t = 0;
        float duration = 9.0f;

        while (true)
        {
            float newcenterx = Mathf.Lerp(curcenter.x, center.x, t);
            print(newcenterx);
            float newintensity = Mathf.Lerp(curintensity, intensity, t);
            Color newfilter = Color.Lerp(curfilter, filter, t);

            // Values are computed before t grows, so the last values applied use a t of at most 1.
            // At 60 fps, t grows by about 0.00185 per frame, which gives roughly 540 frames.
            if (t > 1)
            {
                break;
            }

            t += Time.deltaTime / duration;
            
            print("hi");

            vignette.intensity.Override(newintensity);
            // Only x moves toward the target center; y keeps the vignette's current value.
            vignette.center.Override(new Vector2(newcenterx, vignette.center.value.y));

            colorAdjustments.colorFilter.hdr = false;
            colorAdjustments.colorFilter.Override(newfilter);
            yield return new WaitForEndOfFrame();
        }
    }

}
