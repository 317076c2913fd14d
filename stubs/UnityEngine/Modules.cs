// Stand-in for the Unity engine: the UI, the event system, scene loading and the post-processing
// volume.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : MonoBehaviour
    {
        public int value;
    }

    public class Image : MonoBehaviour
    {
        public Material material;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable() => current = this;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Builds scene 0, the only scene; the start hands it in.
        /// </summary>
        public static Action Builder;
        internal static bool loading;

        /// <summary>
        /// After the frame, destroys all that is not kept on load and builds the scene again.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => loading = true;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }

    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile;
    }

    public class VolumeComponent : ScriptableObject
    {
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(Type type, out T component) where T : VolumeComponent
        {
            component = (T)components.Find(type.IsInstanceOfType);
            return component != null;
        }
    }

    public class VolumeParameter<T>
    {
        public virtual T value { get; set; }

        public void Override(T x) => value = x;
    }

    public class ColorParameter : VolumeParameter<Color>
    {
        public bool hdr;

        public ColorParameter(Color value) => this.value = value;
    }

    public class Vector2Parameter : VolumeParameter<Vector2>
    {
        public Vector2Parameter(Vector2 value) => this.value = value;
    }

    public class ClampedFloatParameter : VolumeParameter<float>
    {
        readonly float min, max;

        public ClampedFloatParameter(float value, float min, float max)
        {
            this.min = min;
            this.max = max;
            this.value = value;
        }

        public override float value
        {
            get => base.value;
            set => base.value = Math.Clamp(value, min, max);
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0, 0, 1);
        public Vector2Parameter center = new Vector2Parameter(new Vector2(0.5f, 0.5f));
    }

    public class ColorAdjustments : VolumeComponent
    {
        public ColorParameter colorFilter = new ColorParameter(new Color(1, 1, 1));
    }
}
