// Stands in for EZ GUI / SpriteManager 2 (Above and Beyond Software): the sprite and control
// components keep what they are given, through their renderer where they have one, and draw nothing.
// The EZ GUI interfaces 006 holds (ISpriteMesh, IUIContainer, ...) name the types below.
using UnityEngine;

public delegate string GUIDFromPathDelegate(string path);

public interface IUIObject
{
}

public interface IEZDragDrop
{
}

public class CSpriteFrame
{
}

public class TextureAnim
{
}

public abstract class SpriteRoot : MonoBehaviour
{
    public enum ANCHOR_METHOD
    {
    }
}

public class PackedSprite : SpriteRoot
{
    public float height;

    public void SetTexture(Texture2D tex)
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null)
            r.material.mainTexture = tex;
    }

    public void SetUVs(Rect uvs)
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null)
        {
            r.material.mainTextureOffset = new Vector2(uvs.x, uvs.y);
            r.material.mainTextureScale = new Vector2(uvs.width, uvs.height);
        }
    }
}

public class SpriteText : MonoBehaviour
{
    public string Text { get; set; }
    public Color Color { get; set; }
}

public class UIButton : MonoBehaviour
{
    public void Hide(bool tf)
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null)
            r.enabled = !tf;
    }
}

public class UIListItemContainer : MonoBehaviour
{
    public object Data { get; set; }
}
