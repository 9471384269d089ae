using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A ball that can be parented to the player possessing it. Scale and rotation are applied while
/// unparented, then the ball is reparented.
/// </summary>
public class BallGameObject : ObjectGameObject
{
    public static float POSSESSION_RADIUS = .3f;

    public GameObject outline;
    public AnimationCurve aerialBallCurve; //Aerial Ball Curve is local to Player

    PlayerGameObject possessingPlayer = null;

    int objectViewLayerMask;

    public bool alwaysFlyingBall = false; 

    void Awake()
    {
        objectViewLayerMask = LayerMask.GetMask("ObjectView");
    }

    public override void SetObjectView(AnimatedObjectView animatedObjectView)
    {
        base.SetObjectView(animatedObjectView);
    }

    void Update()
    {
        outline.layer = this.gameObject.layer;
    }

    public void OnDroppedInField()
    {
        if (possessingPlayer)
        {
            transform.SetParent(null);
            // Unparent before setting localScale so the value is absolute rather than relative to
            // the player's scale. Reparenting with the default worldPositionStays then keeps that
            // world scale.
            transform.localScale = m_CurrentObjectView.GetLocalScaleWithPlayerScale() * SportsPositions.CameraObjectScales[BoardManager.m_CurrentBoardView.m_Camera.cameraIndex];
            transform.SetParent(possessingPlayer.transform);
        }
    }

    public void OnDroppedInFieldByPlayer()
    {
        //Do not use OnDroppedInField() here
        m_CurrentObjectView.DropPlayerInField(false, transform.position.x, transform.position.y, true);
    }

    /// <summary>
    /// Goes straight to the base position so no possession check runs.
    /// </summary>
    public void SetPositionAndSkipPlayerCheck(float x, float y, float z)
    {
        base.SetPosition(x, y, z);
    }

    public override void SetPosition(float x, float y, float z)
    {
        base.SetPosition(x, y, z);

        // Possession is detected only on animated boards with the ball possession setting on, and
        // only while the object view is in the field.
        if (BoardManager.IsCurrentBoardAnimated() && UserSettings.defineBallPossession)
        {
            if (!m_CurrentObjectView.m_InField)
            {
                return;
            }

            CheckForPossessingPlayer();
        }

    }

    public override void SetPosition(AnimatedPlayerPlayBuffer animBuffer)
    {
        base.SetPosition(animBuffer);

        if (possessingPlayer)
        {
            transform.SetParent(null);
            transform.localScale = m_CurrentObjectView.GetLocalScaleWithPlayerScale() * SportsPositions.CameraObjectScales[BoardManager.m_CurrentBoardView.m_Camera.cameraIndex];
            transform.SetParent(possessingPlayer.transform);
        }
        else
        {
            transform.localScale = m_CurrentObjectView.GetLocalScaleWithPlayerScale() * SportsPositions.CameraObjectScales[BoardManager.m_CurrentBoardView.m_Camera.cameraIndex];
        }

        // A flying ball's curve value plus one is a multiplier on scale and sets a z offset. For
        // example, a curve value of 0.25 gives scale ×1.25 and z = default z − 0.5; a value of 0
        // leaves both at their defaults.
        if (animBuffer.m_IsFlying || alwaysFlyingBall)
        {
            //We have to manually tweak the default ball z height because the ball is so small
            float aBallCurveValue = aerialBallCurve.Evaluate(animBuffer.m_PerecentInsideFrame);
            aBallCurveValue += 1;
            transform.localScale *= aBallCurveValue;
            transform.position = new Vector3(transform.position.x, transform.position.y, ObjectModel.DefaultZForType(m_CurrentObjectView.m_ObjectType) - (aBallCurveValue - 1) * 2);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, ObjectModel.DefaultZForType(m_CurrentObjectView.m_ObjectType));
        }


        // The outline is hidden after every animated frame, even while the ball is possessed.
        SetOutlineActive(false);
    }

    public override void SetRotation(Vector3 eulerAngles)
    {
        //If currently parented to player, it was giving a parent localRotation change when rotataing the prefab
        //This undoes that changing the parent temporarily
        if (possessingPlayer)
        {
            transform.SetParent(null);
            base.SetRotation(eulerAngles);
            transform.SetParent(possessingPlayer.transform);
        }
        else
        {
            base.SetRotation(eulerAngles);
        }
    }

    public override void MultiplyLocalScale(float value)
    {
        // Same unparent and reparent pattern as SetRotation, so the player's scale is not
        // compounded into the ball.
        if (possessingPlayer)
        {
            transform.SetParent(null);
            base.MultiplyLocalScale(value);
            transform.SetParent(possessingPlayer.transform);
        }
        else
        {
            base.MultiplyLocalScale(value);
        }
    }

    public override void SetLocalScale(Vector3 newScale)
    {
        if (possessingPlayer)
        {
            transform.SetParent(null);
            base.SetLocalScale(newScale);
            transform.SetParent(possessingPlayer.transform);
        }
        else
        {
            base.SetLocalScale(newScale);
        }
    }

    public void SetPositionFromPossessedPlayer(Vector3 position)
    {
        // Skips this class's possession check, so following the player does not re-run detection
        // against the pointer.
        base.SetPosition(position.x, position.y, position.z);
    }

    public void RemovePossessingPlayerOnFrame(int frame)
    {
        if (possessingPlayer)
        {
            // Guid.Empty marks that the player holds no ball on that frame.
            possessingPlayer.SetPossessedBallGuidOnFrame(frame, Guid.Empty);
        }
    }

    /// <summary>
    /// Possession only changes while a touch or the left mouse button is held; otherwise this
    /// returns and the current possessor stays. Colliders near the pointer come before those near
    /// the ball, so the first collider mapped to a player wins. If no player is found, the current
    /// possessor is cleared.
    /// </summary>
    private void CheckForPossessingPlayer()
    {
        Vector3 raycastPosition = new Vector3 ();
        PlayerGameObject tempPossessingPlayer = null;

        //Check Ball Center First
        raycastPosition = transform.position;

        Collider[] ballPositionColliders = Physics.OverlapSphere(raycastPosition, POSSESSION_RADIUS, objectViewLayerMask);

        //If mouse being pressed, we check mouse position
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            //Transforms mouse position into field coordinates first
            //InputController.RayCastToBackground is becuase field can be moved by zoom

            //We then compare each distance from the ball to all the players
            InputController.RayCastToBackgroundAndConvertRelativeToField(Input.mousePresent ? Input.mousePosition : (Vector3)Input.GetTouch(0).position, out raycastPosition);
            Collider[] mousePositionColliders = Physics.OverlapSphere(raycastPosition, POSSESSION_RADIUS, objectViewLayerMask);

            //Combine arrays into one
            Collider[] newColliders = new Collider[mousePositionColliders.Length + ballPositionColliders.Length];
            mousePositionColliders.CopyTo(newColliders, 0);
            ballPositionColliders.CopyTo(newColliders, mousePositionColliders.Length);

            for (int i = 0; i < newColliders.Length; i++)
            {
                if (GameObjectManager.m_ObjToPlayerGameObj.ContainsKey(newColliders[i].gameObject))
                {
                    tempPossessingPlayer = GameObjectManager.m_ObjToPlayerGameObj[newColliders[i].gameObject];
                    break;
                }
            }
        }
        else
        {
            return;
        }

        //If in radius, set current possessing player to ball and ball to player
        //Otherwise remove player possession and ball possession
        if (tempPossessingPlayer != null)
        {
            tempPossessingPlayer.SetPossessedBall(this);
            
        }
        else 
        {
            if (possessingPlayer != null)
            {
                possessingPlayer.ClearPossessedBall();
            }
            

        }
    }

    public void RefreshScale()
    {
        if (possessingPlayer)
        {
            transform.SetParent(null);
            transform.localScale = m_CurrentObjectView.GetLocalScaleWithPlayerScale() * SportsPositions.CameraObjectScales[BoardManager.m_CurrentBoardView.m_Camera.cameraIndex];
            transform.SetParent(possessingPlayer.transform);
        }
        else
            transform.localScale = m_CurrentObjectView.GetLocalScaleWithPlayerScale() * SportsPositions.CameraObjectScales[BoardManager.m_CurrentBoardView.m_Camera.cameraIndex];
    }

    #region Possession Methods
    //Before clearing and swapping, we assume that the existing possessing player is either null or it has already been cleared out
    public void SetPossessingPlayer(PlayerGameObject newPossessingPlayer)
    {
        if (possessingPlayer == newPossessingPlayer)
        {
            //If they're the same, we don't need to do anything
            return;
        }

        if (possessingPlayer)
        {
            possessingPlayer.ClearPossessedBall();
        }

        possessingPlayer = newPossessingPlayer;

        //Dissocitate from football field to avoid parenting issues
        transform.SetParent(null);
        transform.localScale = m_CurrentObjectView.GetLocalScaleWithPlayerScale() * SportsPositions.CameraObjectScales[BoardManager.m_CurrentBoardView.m_Camera.cameraIndex];
        // newPossessingPlayer must not be null here; dropping possession goes through
        // ClearPossessingPlayer instead.
        transform.SetParent(possessingPlayer.transform);

        //Set outline
        outline.SetActive(true);
    }

    //This has to clear all the necessary data otherwise it's going to NPE
    public void ClearPossessingPlayer()
    {
        if (possessingPlayer != null)
        {
            // Returning to the player's parent puts the ball back in the same container the
            // players live in.
            transform.SetParent(possessingPlayer.transform.parent);
            possessingPlayer = null;
        }

        transform.localScale = m_CurrentObjectView.GetLocalScaleWithPlayerScale() * SportsPositions.CameraObjectScales[BoardManager.m_CurrentBoardView.m_Camera.cameraIndex];
        outline.SetActive(false);
    }
    #endregion

    public void SetOutlineActive(bool activeState)
    {
        outline.SetActive(activeState);
    }
}
