using UnityEngine;

/// <summary>
/// Keeps a 3D text inside its box: texts longer than maxCharacters get a proportionally smaller
/// font.
/// </summary>
public class TextMeshFit : MonoBehaviour
{
    public int maxFontSize = 40;
    public int maxCharacters = 12;

    public void SetText(string text)
    {
        TextMesh textMesh = GetComponent<TextMesh>();
        textMesh.text = text;
        textMesh.fontSize = text.Length <= maxCharacters ? maxFontSize : Mathf.Max(1, maxFontSize * maxCharacters / text.Length);
    }
}
