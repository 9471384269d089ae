/*
 * Shows a disk under the selected object and matches it to that object. SetTarget hides the disk
 * for a null target. Otherwise it parents the disk under the right transform, sizes it by
 * Animated3DObject.modelScale and colours it after the object's team or item. FadeOut and FadeIn
 * move the material's alpha between 0.5 and 1 over a few frames. They do nothing while the disk is
 * inactive, so a disk hidden by a null target cannot be faded.
 */
using UnityEngine;
using System.Collections;

public class SelectionDisk : MonoBehaviour {
    /// <summary>
    /// Base size, multiplied by Animated3DObject.modelScale each time SetTarget runs.
    /// </summary>
    private readonly Vector3 DEFAULT_SIZE = new Vector3(3.5f, 3.5f, 3.5f);
    private Renderer diskRenderer;

    /// <summary>
    /// The renderer is cached once; SetTarget and both fade coroutines reuse its material.
    /// </summary>
    private void Awake() {
        diskRenderer = GetComponent<Renderer>();
    }

    public void SetTarget(Transform target) {
        gameObject.SetActive(target != null);
        // Scale is set while the disk has no parent, so it is a world scale. SetParent keeps world
        // values by default, so the new parent's scale does not shrink or grow the disk.
        transform.SetParent(null);

        transform.SetPositionY(0.55f);
        transform.localScale = DEFAULT_SIZE * Animated3DObject.modelScale;
        if (target != null) {
            Object3DManipulator manipulator = target.GetComponentInParent<Object3DManipulator>();
            // Custom items own the disk through their own manipulator. Any other target starts the
            // search at its parent, and with no manipulator above it the disk hangs directly under
            // the target.
            if (manipulator != null && manipulator.objectView.m_ObjectType == OBJECT_TYPE.CUSTOM_ITEM) {
                transform.SetParent(manipulator.transform);
            }
            else {
                manipulator = target.parent.GetComponentInParent<Object3DManipulator>();
                if (manipulator != null) {
                    transform.SetParent(manipulator.transform);
                }
                else {
                    transform.SetParent(target);
                }
            }
            // Keeps the height chosen above but centres the disk horizontally under its new
            // parent.
            transform.localPosition = new Vector3(0, transform.localPosition.y, 0);

            Color color;
            // Players use their team colour; use2dColorsIn3d picks the 2D or the 3D variant. Every
            // other type of Animated3DPlayer is treated as an ItemView and uses its custom colour
            // only when overrideColor is set. Targets without an Animated3DPlayer get white.
            if (target.GetComponent<Animated3DPlayer>() != null) {
                Animated3DPlayer animatedPlayer = target.GetComponent<Animated3DPlayer>();
                switch (animatedPlayer.objectView.m_ObjectType) {
                    case OBJECT_TYPE.PLAYER:
                        TeamModel teamModel = ((PlayerModel)animatedPlayer.objectView.m_ObjectModel).m_TeamModel;
                        color = teamModel.use2dColorsIn3d ? teamModel.m_Color3 : teamModel.m_3dColor3;
                        break;
                    default:
                        ItemView itemView = (ItemView)animatedPlayer.objectView;
                        color = itemView.overrideColor ? itemView.customColor : itemView.defaultColor;
                        break;
                }
            }
            else {
                color = Color.white;
            }

            diskRenderer.material.SetColor("_Color", color);            
        }
        
    }

    /// <summary>
    /// Stopping running coroutines first keeps a fade-in and a fade-out from changing alpha at the
    /// same time.
    /// </summary>
    public void FadeOut() {
        if (gameObject.activeSelf) {
            StopAllCoroutines();
            StartCoroutine(FadeOutCoroutine());
        }
    }

    public void FadeIn() {
        if (gameObject.activeSelf) {
            StopAllCoroutines();
            StartCoroutine(FadeInCoroutine());
        }
    }

    private IEnumerator FadeOutCoroutine() {
        Color newColor = diskRenderer.material.color;
        // Alpha drops by deltaTime each frame, so going from 1 to 0.5 takes about half a second.
        // The final assignment clamps the overshoot from the last step to exactly 0.5.
        while (diskRenderer.material.color.a > 0.5f) {
            newColor.a -= Time.deltaTime;
            diskRenderer.material.color = newColor;
            yield return new WaitForEndOfFrame();
        }

        newColor.a = 0.5f;
        diskRenderer.material.color = newColor;

    }

    private IEnumerator FadeInCoroutine() {
        Color newColor = diskRenderer.material.color;
        // The reverse of the fade-out: it climbs from the current alpha and is clamped to exactly
        // 1 at the end.
        while (diskRenderer.material.color.a < 1.0f) {
            newColor.a += Time.deltaTime;
            diskRenderer.material.color = newColor;
            yield return new WaitForEndOfFrame();
        }

        newColor.a = 1.0f;
        diskRenderer.material.color = newColor;

    }
}
