/*
 * Lets a touch or mouse drag move, turn or raise a 3D board object, then writes the result back
 * into its ObjectView. The static currentTarget picks the one instance that reacts to input.
 * OnInputDown turns off the camera's drag recognizers and hands the camera the default orbit
 * target. Each OnInputDrag applies the current movementType, and OnInputUp turns the recognizers
 * back on, aims the camera at this object and saves the angle, height or position. SetMovementType
 * allows only the modes enabled by the allow flags. For item views, UpdateBillboardState switches
 * the graphics child between standing upright and lying flat.
 */
using System.Collections;
using UnityEngine;

public class Object3DManipulator : MonoBehaviour, IInputReceiver3D
{
    /// <summary>
    /// Set directly to Translation at start; after that it changes only through SetMovementType,
    /// which ignores modes whose allow flag is off.
    /// </summary>
    private MovementType movementType = MovementType.Translation;
    /// <summary>
    /// Field hit point minus object position at press time, so the object keeps the spot where it
    /// was grabbed. Example: object at (2,0,3) with the pointer hitting the field at (2.5,0,3)
    /// gives (0.5,0,0); a later hit at (4,0,3) puts the object at (3.5,y,3).
    /// </summary>
    private Vector3 translationOffset = Vector3.zero;

    /// <summary>
    /// Turns vertical drag delta into local height units: a 50-unit drag raises the elevation
    /// target by 2.
    /// </summary>
    private const float HEIGHT_SENSITIVITY = 0.04f;

    /// <summary>
    /// Shared by all instances: down, drag and up are ignored by every instance except the one
    /// stored here by SetCurrentTarget.
    /// </summary>
    public static Object3DManipulator currentTarget = null;

    public bool allowTranslation = false;
    public bool allowRotation = false;
    public bool allowElevation = false;
    public bool allowManipulationAnimation = false;
    public bool openBodyOrientationOnAnimation = false;
    public bool allowElevationAngleOnAnimation = false;
    public bool isObjectMovable = false;

    private ObjectView _objectView = null;

    /// <summary>
    /// Resolved on first read from Animated3DObject if there is one, else from Static3DObject, and
    /// then cached for later reads.
    /// </summary>
    public ObjectView objectView {
        get {
            if (_objectView == null) {
                Animated3DObject animated3dObject = GetComponent<Animated3DObject>();
                if (animated3dObject) {
                    _objectView = animated3dObject.objectView;
                }
                else {
                    _objectView = GetComponent<Static3DObject>().objectView;
                }
            }      
            return _objectView;
        }
    }

    /// <summary>
    /// True only when the Animated3DObject component is actually an Animated3DPlayer; IsBall checks
    /// for Animated3DBall in the same way.
    /// </summary>
    public bool IsPlayer {
        get {
            if (GetComponent<Animated3DObject>() != null &&
                GetComponent<Animated3DObject>() as Animated3DPlayer != null) {
                return true;
            } else {
                return false;
            }
        }
    }

    public bool IsBall {
        get {
            if (GetComponent<Animated3DObject>() != null &&
                GetComponent<Animated3DObject>() as Animated3DBall != null) {
                return true;
            } else {
                return false;
            }
        }
    }

    [Header("Elevation control")]
    public Transform elevationTarget;
    /// <summary>
    /// Starting local height of elevationTarget, read in Awake only when allowElevation is set;
    /// SetHeight never goes below it, and SaveHeight stores height relative to it.
    /// </summary>
    public float minHeight { get; private set; }
    
    [Header("Position control")]
    private Vector3 previousPosition;
    
    /// <summary>
    /// Limits the pointer raycast to colliders on the "SoccerField3D" layer.
    /// </summary>
    private LayerMask fieldLayerMask;
    
    private Transform _defaultTbOrbitTarget;

    /// <summary>
    /// Read once from the FollowTap on the current camera object; the camera orbits this target
    /// while an object is being dragged.
    /// </summary>
    private Transform defaultTbOrbitTarget
    {
        get
        {
            if (_defaultTbOrbitTarget == null)
            {
                _defaultTbOrbitTarget = Board3DManager.CurrentCameraGameObject.GetComponent<FollowTap>().defaultTarget;   
            }
            
            return _defaultTbOrbitTarget;
        }
    }
    
    [Header("Height control")]
    private CapsuleCollider capsuleCollider;
    /// <summary>
    /// Capsule center minus elevationTarget local position, captured in Awake, so SetHeight can
    /// move the collider along with the raised part.
    /// </summary>
    private Vector3 colliderOffset;

    /// <summary>
    /// When allowElevation is set, elevationTarget must be assigned. Example: capsule center
    /// (0,1,0) with target at (0,0.2,0) gives colliderOffset (0,0.8,0).
    /// </summary>
    protected virtual void Awake() {
        capsuleCollider = GetComponent<CapsuleCollider>();
        fieldLayerMask = LayerMask.GetMask("SoccerField3D");

        if (allowElevation) {
            if (capsuleCollider != null) {
                colliderOffset = capsuleCollider.center - elevationTarget.localPosition;
            } else {
                colliderOffset = new Vector3(0, 0, 0);
            }

            minHeight = elevationTarget.localPosition.y;
        }

        // Sets the billboard or flat layout as soon as the component wakes.
        UpdateBillboardState();
    }

    /// <summary>
    /// Turns off every DragRecognizer on the camera object so the drag moves this object and not
    /// the view.
    /// </summary>
    public void OnInputDown(Vector3 inputPosition) {
        if (this != currentTarget) {
            return;
        }

        DragRecognizer[] ArrDragRecog = Board3DManager.CurrentCameraGameObject.GetComponents<DragRecognizer>();
        
        if (ArrDragRecog != null)
        {
            foreach (DragRecognizer aDragRecog in ArrDragRecog)
            {
                aDragRecog.enabled = false;
            }
        }
        Board3DManager.CurrentCameraGameObject.GetComponent<Camera3D>()
            .SetNewTarget(defaultTbOrbitTarget);
        
        // Only translation needs the grab offset and start position; rotation and elevation work
        // from raw deltas.
        if (movementType == MovementType.Translation)
        {  
            translationOffset = GetInputPositionOnField() - transform.position;
            previousPosition = transform.position;
        }
    }

    /// <summary>
    /// Rotation uses only the horizontal delta and elevation only the vertical one; translation
    /// ignores the delta and raycasts the pointer again. MovementType.None does nothing.
    /// </summary>
    public void OnInputDrag(Vector3 inputDelta) {
        if (this != currentTarget) {
            return;
        }

        switch (movementType)
        {
            case MovementType.Rotation:
                RotateObject(inputDelta.x);
                break;
            case MovementType.Elevation:
                ElevateObject(inputDelta.y);
                break;
            case MovementType.Translation:
                TranslateObject();
                break;
        }
    }

    /// <summary>
    /// Reverses OnInputDown and then commits the result of the mode that was active during the
    /// drag.
    /// </summary>
    public void OnInputUp(Vector3 inputPosition) {
        if (this != currentTarget) {
            return;
        }

        DragRecognizer[] ArrDragRecog = Board3DManager.CurrentCameraGameObject.GetComponents<DragRecognizer>();
        
        if (ArrDragRecog != null)
        {
            foreach (DragRecognizer aDragRecog in ArrDragRecog)
            {
                aDragRecog.enabled = true;
            }
        }

        // After a drag the camera target becomes the moved object itself, not the default orbit
        // target.
        Board3DManager.CurrentCameraGameObject.GetComponent<Camera3D>()
            .SetNewTarget(this.transform);

        switch (movementType) {
            case MovementType.Rotation:
                SaveAngle();
                break;
            case MovementType.Elevation:
                SaveHeight();
                break;
            case MovementType.Translation:
                SavePosition();
                break;
        }
    }

    /// <summary>
    /// Objects tagged "Followable" become the camera's follow target; any other object clears it.
    /// Returns early while a blocking dialog is open, or when there is no camera object or
    /// FollowTap.
    /// </summary>
    public void OnInputLongPress(Vector3 inputPosition)
    {
        if (DialogController.Instance.IsDialogOpenAndBlocking() || Board3DManager.CurrentCameraGameObject == null)
        {
            return;
        }

        var followTapComponent = Board3DManager.CurrentCameraGameObject.GetComponent<FollowTap>();
        
        if (followTapComponent == null)
        {
            return;
        }
        
        if (transform.CompareTag("Followable"))
        {
            followTapComponent.SetTarget(transform);
        }
        else
        {
            followTapComponent.SetTarget(null);
        }
    }
    
    /// <summary>
    /// Same follow choice as a long press, but it checks only for a blocking dialog.
    /// </summary>
    public void OnInputRightClick(Vector3 inputPosition)
    {
        if (DialogController.Instance.IsDialogOpenAndBlocking())
        {
            return;
        }
        
        var followTapComponent = Board3DManager.CurrentCameraGameObject.GetComponent<FollowTap>();
        
        if (transform.CompareTag("Followable"))
        {
            followTapComponent.SetTarget(transform);
        }
        else
        {
            followTapComponent.SetTarget(null);
        }
    }

    /// <summary>
    /// Selects this object, points the disk camera at it, and opens the poses dialog for player
    /// views or the ball manipulation dialog for anything else, closing the other dialog first so
    /// only one is open.
    /// </summary>
    protected void ProcessSpecialClick()
    {
        if (DialogController.Instance.IsDialogOpenAndBlocking())
        {
            return;
        }
        
        // Uses the first FollowTap found in the scene, not the one on the current camera object.
        FindObjectOfType<FollowTap>().SetDiskCameraTarget(transform);

        SetCurrentTarget(transform);
        
        if (objectView is PlayerView)
        {
            if (DialogController.Instance.ballManipulationDialog.gameObject.activeSelf)
            {
                DialogController.Instance.CloseBallManipulationDialog();
            }

            DialogController.Instance.OpenPosesDialog(GetComponent<PoseController>());
        }
        else
        {
            if (DialogController.Instance.posesDialog.gameObject.activeSelf)
            {
                DialogController.Instance.ClosePosesDialog();
            }
            
            DialogController.Instance.OpenBallManipulationDialog(this);
        }

        // Prepares the grab offset as OnInputDown does, so a drag after this click starts from the
        // right point.
        if (movementType == MovementType.Translation)
        {  
            translationOffset = GetInputPositionOnField() - transform.position;
            previousPosition = transform.position;
        }
    }

    /// <summary>
    /// MovementType.None is always accepted; asking for a disallowed mode leaves the current mode
    /// as it is.
    /// </summary>
    public void SetMovementType(MovementType newType) {
        if ((newType == MovementType.Elevation && allowElevation) ||
            (newType == MovementType.Rotation && allowRotation) ||
            (newType == MovementType.Translation && allowTranslation) ||
            (newType == MovementType.None)) {
            this.movementType = newType;
        }
    }

    /// <summary>
    /// Clamps to minHeight: with minHeight 0.5, a request of 0.3 sets 0.5. The collider is moved
    /// only when it sits on a different GameObject from elevationTarget.
    /// </summary>
    public void SetHeight(float height) {
        height = Mathf.Max(height, minHeight);
        elevationTarget.SetLocalPositionY(height);
        if (capsuleCollider != null && elevationTarget.gameObject != capsuleCollider.gameObject) {
            capsuleCollider.center = elevationTarget.localPosition + colliderOffset;
        }
    }

    public void SetRotation(float angle) {
        transform.SetEulerAngleY(angle);
    }

    /// <summary>
    /// A null target, or a transform without this component, leaves no object selected.
    /// </summary>
    public static void SetCurrentTarget(Transform target) {
        currentTarget = target != null ? target.GetComponent<Object3DManipulator>() : null;
    }

    /// <summary>
    /// Applies only to ItemView objects, and expects child 0 to carry a CameraFacing. Billboard
    /// mode stands the graphics up at half their height; flat mode lays them at 90° on X at height
    /// 0.
    /// </summary>
    public virtual void UpdateBillboardState() {
        ItemView customItemView = objectView as ItemView;

        if (customItemView == null) {
            return;
        }

        bool isBillboard = customItemView.customProp.isBillboard;
        
        Transform itemGraphics = transform.GetChild(0); 
        CameraFacing customItemCameraFacing = itemGraphics.GetComponent<CameraFacing>();
        customItemCameraFacing.groundTarget = Board3DManager.instance.field.GetComponent<Collider>();
        customItemCameraFacing.ground = isBillboard;

        // The previous state is read before Activate, so the scale changes only on a real switch:
        // flat to billboard multiplies it by 0.6 and billboard to flat by 1.6666666, and a round
        // trip returns roughly to the original scale.
        bool tempWasBillboardActive = customItemCameraFacing.isActive();
        customItemCameraFacing.Activate(isBillboard);

        if (!isBillboard)
        {
            transform.GetChild(0).SetEulerAngleX(90f);
            transform.GetChild(0).SetLocalPositionY(0);
            Main.Instance.StartCoroutine(RefreshFloor());

            if (tempWasBillboardActive)
            {
                this.transform.localScale *= 1.6666666f;
            }
        }
        else
        { 
            transform.GetChild(0).SetLocalPositionY(transform.GetChild(0).localScale.y * 0.5f);
            transform.GetChild(0).SetEulerAngleX(0f);
            Main.Instance.StartCoroutine(RefreshFloor());

            if (!tempWasBillboardActive)
            {
                this.transform.localScale *= 0.6f;
            }
        }
    }

    /// <summary>
    /// Waits one frame and then asks Board3DManager to floor this object.
    /// </summary>
    public IEnumerator RefreshFloor()
    {
        yield return 0;
        Board3DManager.instance.FloorObject(this.gameObject);
    }

    protected void ElevateObject(float delta) {
        SetHeight(elevationTarget.localPosition.y + delta * HEIGHT_SENSITIVITY);
    }

    /// <summary>
    /// Treats delta as degrees around the object's local down axis, since Rotate defaults to self
    /// space.
    /// </summary>
    protected void RotateObject(float delta) {
        Vector3 rotationDirection = Vector3.down;
        transform.Rotate(rotationDirection * delta);
    }

    protected void TranslateObject()
    {
        // This moves the object on the XZ plane
        Vector3 centerPosition = GetInputPositionOnField() - translationOffset;
        // Maintain the object at its current height
        centerPosition.y = transform.position.y;

        transform.position = centerPosition;
    }

    /// <summary>
    /// If the ray misses the field, returns position plus translationOffset, so TranslateObject
    /// leaves the object where it is. With no mouse, reads the first touch, so at least one touch
    /// must be present.
    /// </summary>
    protected Vector3 GetInputPositionOnField()
    {
        Vector3 position = transform.position + translationOffset;
        
        var inputPosition = Input.mousePresent ? Input.mousePosition : (Vector3) Input.touches[0].position;

        RaycastHit hitInfo;
        // Ray from Camera.main through the pointer, tested against the field layer only, with no
        // distance limit.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(inputPosition), out hitInfo, float.PositiveInfinity, fieldLayerMask)) {
            position = hitInfo.point;
        }

        return position;
    }

    /// <summary>
    /// Marks the file edited and stores the Y Euler angle. On an animated board a player gets
    /// FreeAngle and the angle in the current frame only, while other animated objects get the
    /// angle in every frame. On a static board the body orientation is refreshed instead.
    /// </summary>
    protected virtual void SaveAngle()
    {
        ItemView itemView = this.objectView as ItemView;

        BoardManager.m_CurrentFileEdited = true;

        this.objectView.m_Angle = this.transform.eulerAngles.y;
        
        if (itemView != null)
        {
            itemView.SetRotationFromAngle();
        }

        AnimatedObjectView animatedObjectView = this.objectView as AnimatedObjectView;
        if (BoardManager.IsCurrentBoardAnimated() && animatedObjectView != null) {

            if (IsPlayer) {
                animatedObjectView.m_FrameList[AnimatedBoard3DManager.currentFrame].m_BodyOrientation = AnimatedObjectView.BodyOrientation.FreeAngle;
                animatedObjectView.m_FrameList[AnimatedBoard3DManager.currentFrame].m_Angle = this.transform.eulerAngles.y;
            } else {
                foreach (AnimatedPlayerFrameModel animatedFrame in animatedObjectView.m_FrameList) {
                    animatedFrame.m_Angle = this.transform.eulerAngles.y;
                }
            }
        } else if (animatedObjectView != null) {
            animatedObjectView.RefreshCurrentBodyOrientation(false);
        }
    }

    /// <summary>
    /// Acts only for players on an animated board: the current frame is set to Front with 90° for
    /// team 1 and 270° for the other team, and then the look-at is refreshed.
    /// </summary>
    public virtual void ResetAngle() {
        AnimatedObjectView animatedObjectView = this.objectView as AnimatedObjectView;
        if (BoardManager.IsCurrentBoardAnimated() && animatedObjectView != null && IsPlayer) {

            Animated3DPlayer p = GetComponent<Animated3DPlayer>();

            if (p != null) {
                PlayerView pv = p.objectView as PlayerView;
               
                if (pv != null) {
                    var teamAngle = (pv.m_ObjectModel as PlayerModel).m_TeamModel == BoardManager.m_CurrentTeam1Model ? 90f : 270f;

                    animatedObjectView.m_FrameList[AnimatedBoard3DManager.currentFrame].m_BodyOrientation = AnimatedObjectView.BodyOrientation.Front;
                    animatedObjectView.m_FrameList[AnimatedBoard3DManager.currentFrame].m_Angle = teamAngle;

                    p.RefreshLookAt();
                }
            }
        }
    }

    /// <summary>
    /// Converts the 3D position to 2D board coordinates. On animated boards it writes the position
    /// only when allowManipulationAnimation is set, and then refreshes frame positions through
    /// whichever 3D object component exists.
    /// </summary>
    protected void SavePosition() {
        BoardManager.m_CurrentFileEdited = true;

        var position2D = (Vector2) Board3DManager.Convert3DPointTo2D(this.transform.position, this.IsPlayer, IsBall);
        var xPos = position2D.x;
        var yPos = position2D.y;

        AnimatedObjectView animatedObjectView = this.objectView as AnimatedObjectView;
        if (BoardManager.IsCurrentBoardAnimated() && animatedObjectView != null) {
            if (allowManipulationAnimation) {
                animatedObjectView.DropPlayerInField(true, xPos, yPos, true);
                Animated3DObject currentAnim3DObject = GetComponent<Animated3DObject>();
                Static3DObject currentStatic3DObject = GetComponent<Static3DObject>();
                if (currentAnim3DObject != null)
                {
                    currentAnim3DObject.RefreshFramesPositionsForStaticObjectPositionChange();
                }
                else if(currentStatic3DObject != null)
                {
                    currentStatic3DObject.RefreshFramesPositionsForStaticObjectPositionChange();
                }
            }
        } else {
            this.objectView.DropPlayerInField(true, xPos, yPos, false);
        }
    }

    /// <summary>
    /// Stores height above minHeight: with minHeight 0.5 and the target at y 1.3, m_Height becomes
    /// 0.8.
    /// </summary>
    protected void SaveHeight() {
        var extraHeight = elevationTarget.localPosition.y - minHeight;
        
        BoardManager.m_CurrentFileEdited = true;

        this.objectView.m_Height = extraHeight;
    }
}
