/*
 * A texture button tagged with a sport and a texture; clicking it forwards its texture to the
 * field dialog's selection.
 */
using UnityEngine;

public class FieldLineButton : DualButton
{
    public BoardManager.SPORTID sport;
    public FieldModel.FieldTexture texture;

    protected override void Start()
    {

    }

    protected override void ButtonClicked()
    {
        DialogController.Instance.fieldDialog.OnTextureButtonClicked(texture);
    }

}
