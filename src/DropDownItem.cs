/*
 * Lets a drop-down entry switch between clickable with white text and blocked with gray text, and
 * passes on the entry's index.
 */
using UnityEngine;

public class DropDownItem : MonoBehaviour
{
    public tk2dUIDropDownItem downItem;
    public EasyFontTextMesh titleText;
    public BoxCollider boxCollider;

    public int Index
    {
        get
        {
            return downItem.Index;
        }
    }

    public void SetState(bool state)
    {     
        // The collider decides whether the entry takes input; the colors only show the state.
        boxCollider.enabled = state;

        if (state)
        {
            titleText.FontColorTop = Color.white;
            titleText.FontColorBottom = Color.white;
        }
        else
        {
            titleText.FontColorTop = Color.gray;
            titleText.FontColorBottom = Color.gray;
        }
    }

}
