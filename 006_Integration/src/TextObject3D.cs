/*
 * Shows a board text item as world-space UI text with a sized background, on top of the shared
 * drag and rotate behaviour. SetText copies the text, colors and transparency from a TextView and
 * waits until the end of the frame before sizing the background from the text's rect size. isSet
 * stays false until that size is non-zero, and UpdateScale and UpdateBillboardState retry the
 * sizing first and return early while it still fails. UpdateScale caps the background's scaled
 * width at MAX_SCALE_X, and SaveAngle writes the rotation back to the TextView.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextObject3D : Object3DManipulator {
    public const float MAX_SCALE_X = 820f;
    
    [Header("Text")]
    public RawImage background;
    public BoxCollider backgroundCollider;
    public Text text;

    /// <summary>
    /// Object scale taken from the TextView during sizing; it is the uncapped scale in UpdateScale
    /// and the height factor for flat placement.
    /// </summary>
    private float actualBackgroundScale;

    private TextView m_OriginalTextView;

    public Canvas canvas;

    /// <summary>
    /// Becomes true only after SetBackgroundSize sees a non-zero text size and a TextView.
    /// </summary>
    private bool isSet = false;

    public void SetText(TextView textView) {
        this.text.text = textView.GetText();
        this.text.color = textView.GetFontColor();
        this.background.color = textView.GetBackgroundColor();
        this.background.enabled = !textView.GetIsTransparentBackground();
        
        // Kept so that sizing can be retried later from OnEnable, UpdateScale or
        // UpdateBillboardState.
        m_OriginalTextView = textView;

        StartCoroutine(WaitToSetSize(textView));
    }

    System.Collections.IEnumerator WaitToSetSize(TextView textView)
    {
        yield return new WaitForEndOfFrame();
        this.SetBackgroundSize(textView);
    }

    private void SetBackgroundSize(TextView textView) {
        // Half the text rect, then padded by 2 on each axis: a 200×40 text gives a 102×22
        // background and collider.
        Vector2 backgroundSize = this.text.rectTransform.sizeDelta / 2f;

        if (backgroundSize.x == 0 || backgroundSize.y == 0)
        {
            return;
        }
        
        if (textView == null)
        {
            return;
        }

        backgroundSize += new Vector2(2f, 2f);
        float scaleX = textView.GetObjectScale();
        actualBackgroundScale = scaleX;
        background.transform.localScale = new Vector3(scaleX, scaleX, 1f);
        background.rectTransform.sizeDelta = backgroundSize;
        backgroundCollider.size = backgroundSize.ToVector3(1f);

        // Shifts the background by half its scaled width: a width of 102 at scale 2 gives x = 102.
        background.transform.SetLocalPositionX(backgroundSize.x / 2f * scaleX);
        background.transform.SetLocalPositionZ(-background.transform.localPosition.y);

        isSet = true;

        // Once sizing succeeds, the scale and billboard layout are applied straight away with the
        // current model scale.
        UpdateScale(Animated3DObject.modelScale);
        UpdateBillboardState();
    }
    
    private void Reposition()
    {
        Vector2 backgroundSize = this.text.rectTransform.sizeDelta / 2f;
        
        background.transform.SetLocalPositionX(backgroundSize.x / 2f * background.transform.localScale.x);
        background.transform.SetLocalPositionZ(-background.transform.localPosition.y);
    }

    /// <summary>
    /// Retries sizing if it has not yet succeeded, and floors the object each time it is enabled.
    /// </summary>
    public void OnEnable()
    {
        if (!isSet)
        {
            StartCoroutine(WaitToSetSize(m_OriginalTextView));
        }

        Board3DManager.instance.FloorObject(this.gameObject);
    }

    /// <summary>
    /// Example: generalScale 2, width 102 and actualBackgroundScale 5 give 1020, which is more than
    /// 820, so scaleX = 820 / 204 ≈ 4.02 and generalScale × width × scaleX equals MAX_SCALE_X.
    /// </summary>
    public void UpdateScale(float generalScale)
    {
        if (!isSet)
        {
            SetBackgroundSize(m_OriginalTextView);
            
            if (!isSet)
            {
                return;
            }
        }
        
        // The object scale is the prefab scale times the general scale times the text's 2D scale.
        this.transform.localScale = TextView.text3Dprefab.transform.localScale * generalScale * m_OriginalTextView.currentScale2D * 1f;

        float scaleX;
        
        if (generalScale * this.background.rectTransform.sizeDelta.x * actualBackgroundScale > MAX_SCALE_X)
        {
            float currentGeneralGlobalScale = generalScale * this.background.rectTransform.sizeDelta.x;
            scaleX = MAX_SCALE_X / currentGeneralGlobalScale;
        }
        else
        {
            scaleX = actualBackgroundScale;   
        }

        background.transform.localScale = TextView.text3Dprefab.transform.localScale * scaleX;

        // When a text view is present, localScale uses the capped value on X and Y with Z kept
        // at 1. The capped scaleX is also used for the X position below.
        if (m_OriginalTextView != null)
        {
            background.transform.localScale = new Vector3(
                scaleX, 
                scaleX,
                1f
            );
        }
        
        background.transform.SetLocalPositionX(background.rectTransform.sizeDelta.x / 2f * scaleX);
            
        Board3DManager.instance.FloorObject(this.gameObject);
    }

    /// <summary>
    /// Uses the CameraFacing on the background instead of child 0. Flat mode lays it at 90° on X,
    /// raised by text height times actualBackgroundScale; billboard mode uses a fixed local Y of
    /// 9.5. Both modes apply the TextView's angle around Y.
    /// </summary>
    public override void UpdateBillboardState()
    {
        if (!isSet)
        {
            SetBackgroundSize(m_OriginalTextView);
            
            if (!isSet)
            {
                return;
            }
        }
        
        TextView textView = this.objectView as TextView;

        if (textView == null) {
            return;
        }

        bool isBillboard = textView.GetIsBillboard();

        CameraFacing customItemCameraFacing = this.background.gameObject.GetComponent<CameraFacing>();
        customItemCameraFacing.groundTarget = Board3DManager.instance.field.GetComponent<Collider>();
        customItemCameraFacing.ground = isBillboard;

        customItemCameraFacing.isActive();
        customItemCameraFacing.Activate(isBillboard);

        if (!isBillboard)
        {
            this.background.transform.SetLocalEulerAngleX(90f);
            this.background.transform.SetLocalPositionY(this.text.rectTransform.sizeDelta.y * actualBackgroundScale);

            transform.SetLocalEulerAngleY(textView.m_Angle);
            
            Main.Instance.StartCoroutine(RefreshFloor());
        }
        else
        {
            transform.SetLocalEulerAngleY(textView.m_Angle);
            
            this.background.transform.SetLocalPositionY(9.5f);
            
            Main.Instance.StartCoroutine(RefreshFloor());
        }
    }

    /// <summary>
    /// Floors the canvas object one frame later. The base RefreshFloor is not virtual, so code that
    /// calls it through an Object3DManipulator reference runs the base version.
    /// </summary>
    public IEnumerator RefreshFloor()
    {
        yield return 0;
        Board3DManager.instance.FloorObject(this.canvas.gameObject);
    }

    /// <summary>
    /// Stores the Y Euler angle, updates the 2D angle, and on an animated board copies the angle
    /// into every frame of the TextView.
    /// </summary>
    protected override void SaveAngle() {
        TextView textView = this.objectView as TextView;
        
        this.objectView.m_Angle = this.transform.eulerAngles.y;
        
        if (textView != null)
        {
            textView.SetAngle2DFrom3D();
        }
        
        if (BoardManager.IsCurrentBoardAnimated()) {
            foreach (AnimatedPlayerFrameModel animatedFrame in textView.m_FrameList) {
                animatedFrame.m_Angle = transform.eulerAngles.y;
            }
        }
    }
}
