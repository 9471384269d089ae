/*
 * After this camera renders, Blit copies sourceRenderTexture straight to the screen, since the
 * target is null.
 */
using UnityEngine;

public class RenderTextureToScreen : MonoBehaviour
{
    public RenderTexture sourceRenderTexture;

    public void OnPostRender()
    {
        Graphics.Blit(sourceRenderTexture, null);
    }
}
