// Stand-in for EasyFontTextMesh: a text label that keeps its text and its two font colours.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string text = "";
    public Color FontColorTop = Color.white;
    public Color FontColorBottom = Color.white;

    internal override string Describe()
    {
        return "\"" + text + "\"" + (FontColorTop.r < 1 && FontColorTop.Equals(FontColorBottom) ? " (gray)" : "");
    }
}
