/*
 * Moves a pixel-art camera along world X to follow a target plus a pan offset, and eases its yaw
 * toward idealYaw. Each Update first turns keyboard axes into a synthetic drag for
 * OnTwoFingerDrag, which changes pan. The target X plus pan is then clamped to [minCamX, maxCamX]
 * and approached by Lerp. OnDrag changes idealYaw instead, and is ignored over UI and until
 * nextDragTime.
 */
using UnityEngine;
using UnityEngine.U2D;

public class PixelArtCamera : Camera3D
{
	public float speed = 1;
	public float panningSensitivity = 10;
	public float panningSpeed = 2;
	public float rotation = 45;
	public float idealYaw = 45;
	public float yawSensitivity = 25;
	public float rotationSpeed = 4;

    public float KEY_MOVE_SENSITIVITY = 100;

    string m_HorizontalAxis = "Horizontal";
    string m_VerticalAxis = "Vertical";
    float nextDragTime = 0;
    public float targetX;

    public Transform panningPlane;

    public void Start()
    {
        GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
    }

    public void OnEnable()
    {
        var pixelPerfectCamera = GetComponent<PixelPerfectCamera>();
        float aspect = (float)Screen.width / Screen.height;
        // The reference width is 500 times the screen aspect, so 1920x1080 gives 888 after
        // truncation; it is recomputed only when the component is enabled.
        pixelPerfectCamera.refResolutionX = (int)(aspect * 500);
    }

	public float pan = 0;
	public float minCamX = -2.48f;
	public float maxCamX = 2.48f;
    float finalX = 0;
    public Transform defaultTarget;

	void Reset()
	{
		target = defaultTarget;
		pan = 0;
		transform.position = Vector3.zero;
	}

	void Update()
	{
        KeyboardInput();
        
        if (target != null)
		{
            finalX = target.position.x;
		}

        // The clamp rewrites pan itself, so the limit persists: with finalX 2 and pan 1, the sum 3
        // exceeds 2.48, so pan becomes 0.48 and finalX 2.48.
        if (finalX + pan > maxCamX)
        {
            pan = maxCamX - finalX;
        }
        else if (finalX + pan < minCamX)
        {
            pan = minCamX - finalX;
        }
        finalX += pan;

        // Mathf.Lerp clamps t to 1, so each frame covers deltaTime × panningSpeed of the remaining
        // gap; at 60 fps and speed 2 that is about 3.3%.
        float forwardsGapX = Mathf.Lerp(transform.position.x, finalX, Time.deltaTime * panningSpeed);
        transform.position = new Vector3(forwardsGapX, transform.position.y, transform.position.z);
        rotation = Mathf.Lerp(rotation, idealYaw, Time.deltaTime * rotationSpeed);
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotation, transform.eulerAngles.z);
	}

	/// <summary>
	/// Snaps yaw at once; setting both rotation and idealYaw leaves Update's easing nothing to do.
	/// </summary>
	public void SetAngle(float angle)
	{
		rotation = angle;
		idealYaw = angle;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, angle, transform.eulerAngles.z);
	}

	public override void SetNewTarget(Transform newTarget, bool resetPanning, Transform referenceCamera = null, bool ignoreCamera = false)
	{
		if (newTarget == null)
		{
			newTarget = defaultTarget;
		}

        base.SetNewTarget(newTarget, resetPanning, referenceCamera, ignoreCamera);
        pan = 0;
        // A new target snaps the camera X to it. Returning to the default target instead stores
        // the current offset as pan, so the view stays where it is until the clamp acts; pan is
        // reset regardless of resetPanning.
        if(newTarget != defaultTarget)
        {
            transform.position = new Vector3(newTarget.transform.position.x, transform.position.y, transform.position.z);
            finalX = newTarget.transform.position.x;
        }
        else
        {
            pan = transform.position.x - newTarget.transform.position.x;
        }

		target = newTarget;
	}

    /// <summary>
    /// Projects forward onto panningPlane, rotates its XZ components 90° to get the sideways
    /// direction, and scales the combined input by -0.02 × panningSensitivity.
    /// </summary>
    public Vector3 panningPlaneProjection(Vector2 input)
    {
        // Get camera facing direction on ground-plane:
        Vector3 cameraForward = transform.forward - Vector3.Dot(transform.forward, panningPlane.up) * panningPlane.up;

        // Get panning direction on ground plane:
        Vector3 panningDirection = new Vector3(cameraForward.z, 0, -cameraForward.x);

        cameraForward.Normalize();
        panningDirection.Normalize();

        // Return movement along panning plane:
        return -0.02f * panningSensitivity * (panningDirection * input.x + cameraForward * input.y);
    }

    void KeyboardInput()
    {
        bool hasKeyboardInput = false;
        Vector2 keyboardInput = Vector2.zero;
        keyboardInput.x = Input.GetAxisRaw(m_HorizontalAxis);
        keyboardInput.y = Input.GetAxisRaw(m_VerticalAxis);

        // While a button is held, its raw axis sign is inverted and forced to magnitude 1, so -0.5
        // becomes 1 and 0.3 becomes -1.
        if (Input.GetButton(m_HorizontalAxis))
        {
            if (keyboardInput.x < 0.0f)
                keyboardInput.x = 1.0f;
            else if (keyboardInput.x > 0.0f)
                keyboardInput.x = -1.0f;

            hasKeyboardInput = true;
        }

        if (Input.GetButton(m_VerticalAxis))
        {
            if (keyboardInput.y < 0.0f)
                keyboardInput.y = 1.0f;
            else if (keyboardInput.y > 0.0f)
                keyboardInput.y = -1.0f;

            hasKeyboardInput = true;
        }

        if (hasKeyboardInput == true)
        {
            // Create drag event
            DragGesture gesture = new DragGesture();

            // Fake a delta move
            gesture.DeltaMove = keyboardInput * KEY_MOVE_SENSITIVITY * Time.deltaTime;

            // Call drag handler with the input
            OnTwoFingerDrag(gesture);

            // Overwrites the 0.25 s hold set inside OnTwoFingerDrag, so keyboard panning does not
            // block OnDrag yaw changes.
            nextDragTime = Time.time;
        }
    }

    void OnTwoFingerDrag(DragGesture gesture)
    {
        // Rotating the drag by minus the camera yaw expresses it in world axes; only its X feeds
        // pan.
        Vector2 rotatedInput = Rotate(gesture.DeltaMove, -1 * transform.eulerAngles.y);

        pan -= rotatedInput.x * panningSensitivity * 0.951f;
        nextDragTime = Time.time + 0.25f;
}

    /// <summary>
    /// Rotates counter-clockwise by the given degrees: (1, 0) rotated by 90 gives (0, 1).
    /// </summary>
    public static Vector2 Rotate(Vector2 v, float degrees)
    {
        float radians = degrees * Mathf.Deg2Rad;
        float sin = Mathf.Sin(radians);
        float cos = Mathf.Cos(radians);
        float tx = v.x;
        float ty = v.y;
        return new Vector2(cos * tx - sin * ty, sin * tx + cos * ty);
    }

    void OnDrag(DragGesture gesture)
    {
        if (TBOrbit.IsPointerOverUIObject ())
            return;

        if (Time.time < nextDragTime) 
            return;

        if (target)
        {
            // Only idealYaw changes here, and Update eases rotation toward it; without a target,
            // nothing happens.
            idealYaw += gesture.DeltaMove.x.Centimeters() * yawSensitivity;
        }
    }
}
