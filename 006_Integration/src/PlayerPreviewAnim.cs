/*
 * Animates a player preview: it fires the idle-variation trigger after one second and then every
 * ten seconds, and horizontal drags spin the model about its vertical axis. The other input
 * callbacks do nothing.
 */
using UnityEngine;

public class PlayerPreviewAnim : MonoBehaviour, IInputReceiver3D
{
    /// <summary>
    /// Hashed once so each trigger call avoids a string lookup.
    /// </summary>
    private static int DO_IDLE_VARIATION_ID = Animator.StringToHash("doIdleVariation");
    private Animator animator;
    private float waitTime;

    public void OnInputDown(Vector3 inputPosition) { }

    public void OnInputUp(Vector3 inputPosition) { }

    public void OnInputLongPress(Vector3 inputPosition) { }

    public void OnInputRightClick(Vector3 inputPosition) { }

    void Awake()
    {
        animator = this.GetComponent<Animator>();
        waitTime = 1f;
    }

    void Update()
    {
        waitTime -= Time.deltaTime;
        if (waitTime <= 0f)
        {
            PlayAnimation();
            waitTime = 10f;
        }
    }

    private void PlayAnimation()
    {
        animator.SetTrigger(DO_IDLE_VARIATION_ID);
    }

    public void OnInputDrag(Vector3 inputDelta)
    {
        transform.Rotate(new Vector3(0f, -inputDelta.x, 0f));
    }
}
