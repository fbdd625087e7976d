/*
 * At Start, swaps this GUIText's font for the one FontControl returns for its current font.
 */
using UnityEngine;

public class SetFont : MonoBehaviour
{
    GUIText Text;
    void Start()
    {
        Text = (GUIText)gameObject.GetComponent(typeof(GUIText));

        Font font = FontControl.instance.GetFont(Text.font);

        Text.font = font;
    }
}
