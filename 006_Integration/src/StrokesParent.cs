/*
 * Acts as the single shared parent for stroke game objects. AddStroke reparents each one with an
 * identity local transform. Changing this object's transform then moves all strokes together,
 * between an identity 2D pose and a 3D pose with a fixed offset, a 90 degree tilt about X and a
 * scale chosen by the field texture.
 */
using UnityEngine;


public class StrokesParent : MonoBehaviour
{
    public const float SCALE_IN_3D = 10.14631f;
    public const float SCALE_IN_3D_PHOTO = 9.55f;
    public const float X_POS_IN_3D = -0.84f;
    public const float Y_POS_IN_3D = 0.4f;
    public const float Z_POS_IN_3D = -11.4f;

    public const float StrokesParentZ2D = 0f;

    public Color defaultOutlineColor = Color.yellow;
    public Color defaultOutlineFillColor = new Color(Color.yellow.r, Color.yellow.g, Color.yellow.b, 0.5f);

    public static StrokesParent instance = null;

    public float minDistancePointsCollecting = 0.2f;
    public float bezierControlPointsPerLength = 4.0f;

    public bool fillOutline = false;

    void Awake()
	{
		// The first StrokesParent to wake keeps the static instance; later ones leave it
		// unchanged.
		if (instance == null)
        {
            instance = this;
        }
	}

	public static void AddStroke(Transform newStroke)
	{
		// Needs instance set by an earlier Awake; otherwise instance is null and this throws.
		newStroke.SetParent(instance.transform);
		newStroke.localPosition = new Vector3(0f, 0f, 0f);
		newStroke.localRotation = Quaternion.identity;
		newStroke.localScale = Vector3.one;
	}

	public static void ChangeTo2D()
	{
		instance.transform.position = new Vector3(0f,0f, 0f);
		instance.transform.rotation = Quaternion.identity;
		instance.transform.localScale = Vector3.one;
	}
	public static void ChangeTo3D()
	{
		instance.transform.position = new Vector3(X_POS_IN_3D, Y_POS_IN_3D, GetZ());
		// A 90 degree turn about X moves the 2D xy stroke plane into the xz plane.
		instance.transform.eulerAngles = Vector3.right * 90;
		instance.transform.localScale = Vector3.one * CalculateScale(); 
    }

    public static float CalculateScale()
    {
        float scale3D = SCALE_IN_3D;
        // The photo field texture uses 9.55; any other texture uses 10.14631.
        if (BoardManager.m_CurrentBoardView.m_FieldModel.currentTexture == FieldModel.FieldTexture.PHOTO)
        {
            scale3D = SCALE_IN_3D_PHOTO;
        }
        return scale3D;
    }

	public static float GetZ()
	{
		// 3D Z
		return Z_POS_IN_3D;
	}
}
