using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness (all 0..1) with alpha.
/// </summary>
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(float h, float s, float b, float a)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    public Color ToColor()
    {
        Color color = Color.HSVToRGB(h, s, b);
        color.a = a;
        return color;
    }
}
