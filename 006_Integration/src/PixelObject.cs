/*
 * Billboards a sprite toward an orthographic view camera and gives its Animator the parent's yaw
 * relative to that camera. Each Update copies the camera rotation, writes the angle parameter when
 * it changes, and undoes non-unit world scale. LateUpdate then shifts the sprite by dispY. StartUp
 * points eventsListener at the player that receives forwarded events.
 */
using UnityEngine;

public class PixelObject : MonoBehaviour {

    public SpriteRenderer spriteRenderer;
    public Animator spriteAnimController;

    public Vector3[] debug;

    public float angleWithCamera;
    public float angle2;

    public Camera targetCamera;
    public PixelArtPrefabEvents eventsListener;

    public const string ANGLE_PARAM = "angleFromCamera";

    float lastAngle = float.MaxValue;

    public bool refreshGround = false;

    public void StartUp(Animated3DPlayer player)
    {
        eventsListener.player = player;
    }

    private void OnDisable()
    {
    }

    void Update()
    {
        LookAtCamera();
        RefreshScaleToOne();

        if (refreshGround)
        {
            Debug.Log("Refresh Ground");
        }
    }

    public void OnEnable()
    {
        // After wrapping, the angle lies in [0, 360), so -1 never matches and the first Update
        // after enabling always pushes the parameter.
        lastAngle = -1f;
    }

    public void LookAtCamera()
    {
        Camera viewCamera = targetCamera;
        if (viewCamera == null)
        {
            // Without an explicit targetCamera, the eight-bit mode camera from Board3DManager is
            // used; nothing happens unless the chosen camera is orthographic.
            viewCamera = Board3DManager.instance.GetEightBitModeCamera();
        }
        if (viewCamera != null && spriteRenderer != null && viewCamera.orthographic)
        {
            transform.eulerAngles = viewCamera.transform.eulerAngles;
            spriteRenderer.transform.localEulerAngles = Vector3.zero;
            if (gameObject.transform.parent != null)
            {
                // Parent yaw minus camera yaw, wrapped into [0, 360): parent 30 and camera 45 give
                // -15, stored as 345.
                angleWithCamera = gameObject.transform.parent.eulerAngles.y - viewCamera.transform.eulerAngles.y;
                // angle2 is the unsigned 0–180 angle between the two forward directions on the XZ
                // plane and is not sent to the Animator.
                angle2 = Vector2.Angle(new Vector2(viewCamera.transform.forward.x, viewCamera.transform.forward.z), new Vector2(gameObject.transform.parent.transform.forward.x, gameObject.transform.parent.transform.forward.z));

                if (angleWithCamera < 0)
                {
                    angleWithCamera += 360;
                }


                if (angleWithCamera != lastAngle && spriteAnimController != null)
                {
                    spriteAnimController.SetFloat(ANGLE_PARAM, angleWithCamera);
                    lastAngle = angleWithCamera;


                    // An inactive or disabled Animator does not evaluate on its own, so Update(0)
                    // applies the new parameter without advancing time.
                    if (!spriteAnimController.isActiveAndEnabled)
                    {
                        spriteAnimController.Update(0);
                    }
                }
            }
        }
    }

    public void RefreshScaleToOne()
    {
        var worldscale = GetWorldScale(transform);
        // Corrects only when an axis is off by more than 0.01; all three axes are divided by the
        // world X scale, so world (2, 2, 2) halves the local scale.
        if (Mathf.Abs(1 - worldscale.x) > 0.01f || Mathf.Abs(1 - worldscale.y) > 0.01f || Mathf.Abs(1 - worldscale.z) > 0.01f)
        {
            transform.localScale /= worldscale.x;
        }
    }

    public float dispY;
    public void LateUpdate()
    {
        
        // The offset adds up each frame: dispY 0.01 at 60 fps raises the sprite by 0.6 per second.
        if (dispY != 0)
        {
            spriteRenderer.gameObject.transform.localPosition = new Vector3(spriteRenderer.gameObject.transform.localPosition.x, spriteRenderer.gameObject.transform.localPosition.y + dispY, spriteRenderer.gameObject.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Multiplies local scales component-wise up the parent chain; rotation is not taken into
    /// account.
    /// </summary>
    public static Vector3 GetWorldScale(Transform transform)
    {
        Vector3 worldScale = transform.localScale;
        Transform parent = transform.parent;

        while (parent != null)
        {
            worldScale = Vector3.Scale(worldScale, parent.localScale);
            parent = parent.parent;
        }

        return worldScale;
    }

    public Vector3 defaultPosition;

    public void Ground()
    {
        Debug.Log("Ground");
        if (spriteRenderer != null)
        {
            var sp = SpriteLocalToWorldRelativeToParent(spriteRenderer);
            debug = sp;

            // When the sprite's lower bound is more than 0.1 from y 0, moves the sprite so the
            // bound reaches 0: a bottom at 0.3 shifts local Y by -0.3.
            if (Mathf.Abs(sp[0].y) > 0.1f)
            {
                spriteRenderer.gameObject.transform.localPosition = new Vector3(spriteRenderer.gameObject.transform.localPosition.x, spriteRenderer.gameObject.transform.localPosition.y - sp[0].y, spriteRenderer.gameObject.transform.localPosition.z);
            }

        }
    }

    /// <summary>
    /// Returns {min, max} of the sprite bounds scaled by the renderer's own localScale and offset
    /// by its local position, ignoring rotation.
    /// </summary>
    public static Vector3[] SpriteLocalToWorldRelativeToParent(SpriteRenderer sp)
    {
        var localPosition = sp.transform.localPosition;
        var min = localPosition + Vector3.Scale(sp.sprite.bounds.min, sp.gameObject.transform.localScale);
        var max = localPosition + Vector3.Scale(sp.sprite.bounds.max, sp.gameObject.transform.localScale);
        return new Vector3[] { min, max };
    }
}
