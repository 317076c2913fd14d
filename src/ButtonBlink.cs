using UnityEngine;
using UnityEngine.UI;

public class ButtonBlink : MonoBehaviour
{
    [SerializeField] float length;
    private Material reference;

    private Color color;

    Color start;
    // Start is called before the first frame update
    void Start()
    {
        // Reads the outline colour once. Every later frame scales it from this start value.
        reference = GetComponent<Image>().material;
        color = reference.GetColor("_OutlineColor");
        start = color;
    }

    // Update is called once per frame
    void Update()
    {
        // PingPong runs between 0 and length. With length 1 each channel goes from black to the
        // start colour and back every 2 s; with length above 1 it exceeds the start colour.
        color.r = start.r * Mathf.PingPong(Time.time, length);
        color.g = start.g * Mathf.PingPong(Time.time, length);
        color.b = start.b * Mathf.PingPong(Time.time, length);

        reference.SetColor("_OutlineColor", color);

    }
}
