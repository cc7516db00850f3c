// Stand-in for 2D Toolkit (tk2d): sprites are only their names (art is not drawn), the UI camera
// keeps the raycast mask it is given, and the scroll area and drop-down item keep their values.
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
    public string spriteName;
    public Vector3 scale = Vector3.one;
    public Color color = Color.white;

    public void SetSprite(string newSpriteName) { spriteName = newSpriteName; }

    internal override string Describe()
    {
        string text = (string.IsNullOrEmpty(spriteName) ? "" : "sprite=" + spriteName) + (scale != Vector3.one ? " spriteScale=" + scale : "") + (color.a < 1 ? " alpha=" + color.a.ToString("0.##") : "");
        return text == "" ? null : text.Trim();
    }
}

public class tk2dTiledSprite : tk2dSprite { }

public class tk2dUICamera : MonoBehaviour
{
    int mask = -1;
    public void AssignRaycastLayerMask(LayerMask mask) { this.mask = mask; }
    internal override string Describe() { return "raycastMask=" + mask; }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float ContentLength, VisibleAreaLength, Value;
    public event Action<tk2dUIScrollableArea> OnScroll;
}

public class tk2dUIDropDownItem : MonoBehaviour
{
    public int Index;
}
