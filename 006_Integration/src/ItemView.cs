/*
 * Describes one board item, such as a cone, coach figure, disc or custom image item, and holds its
 * 2D and 3D prefabs, colour, rotation and step-based size. The nested CustomProperties holds a
 * user image, stored either as a texture or as encoded bytes that are decoded into a texture on
 * first request. Rotation is held in 45-degree steps relative to the 3D prefab's yaw, and writing
 * it updates m_Angle on the view and on every animation frame. Size is an integer from MIN_SIZE to
 * MAX_SIZE that maps to a multiplier of 1 + size/10. ChangeItemScale moves it one roughly 10% step
 * and rescales the scene object by the ratio between the new and old multipliers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ItemView : AnimatedObjectView
{
    /// <summary>
    /// Settings for a custom image item. The texture is optional, because it can be rebuilt lazily
    /// from itemTextureBytes.
    /// </summary>
    public class CustomProperties
    {
        public const float BILLBOARD_SCALE_FACTOR_3D = 0.6f;

        public static Vector3 DEFAULT_3D_LOCAL_SCALE = new Vector3(0.5f, 0.5f, 0.5f) * 4.0f;

        public const float DEFAULT_3D_LOCAL_HEIGHT = 0.5f;

        public string itemName;

        public Texture2D itemTexture;

        public byte[] itemTextureBytes = null;

        /// <summary>
        /// Both textureWidth and textureHeight stay -1 until set, and the loaders then fall back to
        /// 100. LoadImage replaces these starting dimensions with those of the decoded image.
        /// </summary>
        public int textureWidth = -1;

        public int textureHeight = -1;

        /// <summary>
        /// Aspect scale in which the shorter side is 1. The value (-1,-1) means not yet computed
        /// from a texture.
        /// </summary>
        public Vector2 scale = new Vector2(-1f, -1f);

        public bool showIn3D = true;

        public bool isBillboard = true;

        public CustomProperties()
        {
        }

        public CustomProperties(CustomProperties originalProp)
        {
            itemName = originalProp.itemName;
            if (originalProp.itemTexture != null)
            {
                // This is a deep copy of the pixels, so the copy never shares a texture with the
                // original. itemTextureBytes is shared with the original, so a copy without a
                // texture can still load from it.
                itemTexture = new Texture2D(originalProp.itemTexture.width, originalProp.itemTexture.height, originalProp.itemTexture.format, originalProp.itemTexture.mipmapCount > 1);
                itemTexture.LoadRawTextureData(originalProp.itemTexture.GetRawTextureData());
                itemTexture.wrapMode = TextureWrapMode.Clamp;
                itemTexture.Apply();
            }
            itemTextureBytes = originalProp.itemTextureBytes;
            scale = originalProp.scale;
            textureWidth = originalProp.textureWidth;
            textureHeight = originalProp.textureHeight;
            showIn3D = originalProp.showIn3D;
            isBillboard = originalProp.isBillboard;
        }

        public void SetTexture(Texture2D texture)
        {
            itemTexture = texture;
            // Normalises the shorter side to 1. For example, 200x100 gives (2,1), 100x200 gives
            // (1,2), and a square image goes through the else branch and stays (1,1).
            scale = Vector2.one;
            if (itemTexture.width > itemTexture.height)
            {
                scale.x = (float)itemTexture.width / (float)itemTexture.height;
            }
            else
            {
                scale.y = (float)itemTexture.height / (float)itemTexture.width;
            }
        }

        public Texture2D GetItemTexture()
        {
            // Decodes the bytes only once, with mipmaps and the item quality filter settings. The
            // result is cached in itemTexture, and the aspect scale is computed the same way as in
            // SetTexture.
            if (itemTexture == null && itemTextureBytes != null)
            {
                textureWidth = ((textureWidth > 0) ? textureWidth : 100);
                textureHeight = ((textureHeight > 0) ? textureHeight : 100);
                itemTexture = new Texture2D(textureWidth, textureHeight, TextureFormat.RGBA32, true);
                itemTexture.anisoLevel = QualityDefines.defaultItemAnisoLevel;
                itemTexture.filterMode = QualityDefines.defaultitemFilterMode;
                itemTexture.LoadImage(itemTextureBytes);
                itemTexture.wrapMode = TextureWrapMode.Clamp;
                scale = Vector2.one;
                if (itemTexture.width > itemTexture.height)
                {
                    scale.x = (float)itemTexture.width / (float)itemTexture.height;
                }
                else
                {
                    scale.y = (float)itemTexture.height / (float)itemTexture.width;
                }
                return itemTexture;
            }
            if (itemTexture != null)
            {
                return itemTexture;
            }
            return null;
        }

        public bool HasTexture()
        {
            if (!(itemTexture == null))
            {
                return true;
            }
            return itemTextureBytes != null;
        }

        public Sprite GetItemSprite()
        {
            // This also caches the decoded texture in itemTexture, but without mipmaps and with
            // the hi-res filter settings and without updating scale. Whichever of this method and
            // GetItemTexture decodes first fixes the texture that the other one returns.
            if (itemTexture == null)
            {
                if (itemTextureBytes != null)
                {
                    textureWidth = ((textureWidth > 0) ? textureWidth : 100);
                    textureHeight = ((textureHeight > 0) ? textureHeight : 100);
                    itemTexture = new Texture2D(textureWidth, textureHeight, TextureFormat.RGBA32, false);
                    itemTexture.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
                    itemTexture.filterMode = QualityDefines.defaultHiResFilterMode;
                    itemTexture.LoadImage(itemTextureBytes);
                    itemTexture.wrapMode = TextureWrapMode.Clamp;
                    // A new Sprite covering the whole texture, with a centred pivot, is created on
                    // every call.
                    return Sprite.Create(itemTexture, new Rect(0f, 0f, itemTexture.width, itemTexture.height), new Vector2(0.5f, 0.5f));
                }
                return null;
            }
            return Sprite.Create(itemTexture, new Rect(0f, 0f, itemTexture.width, itemTexture.height), new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// The size range is -9 to 90, which gives multipliers from 0.1 to 10.0 through
    /// GetSizeMultiplier(int).
    /// </summary>
    public const int MAX_SIZE = 90;

    public const int MIN_SIZE = -9;

    public const int ROTATION_ANGLE = 45;

    private const float MAX_3D_SIZE_MULTIPLIER = 10f;

    public UnityEngine.Object objectPrefab;

    public GameObject objectPrefab3D;

    public Vector3 defaultScale;

    public CustomProperties customProp = null;

    public int previousSize;

    public int size;

    /// <summary>
    /// Built-in colour per item type, used by ApplyCustomColor whenever overrideColor is false.
    /// Types not listed here get white.
    /// </summary>
    public Color defaultColor
    {
        get
        {
            switch (m_ObjectModel.type)
            {
            case OBJECT_TYPE.STICK:
            case OBJECT_TYPE.STICK_FLAG:
            case OBJECT_TYPE.MINIGOAL_SMALL:
            case OBJECT_TYPE.MINIGOAL_LARGE:
                return new Color(0.823f, 0f, 0f);
            case OBJECT_TYPE.COACH_BLACK:
                return new Color(0.0627f, 0.0627f, 0.0627f);
            case OBJECT_TYPE.COACH_BROWN:
                return new Color(0.329f, 0.258f, 0f);
            case OBJECT_TYPE.COACH_YELLOW:
                return new Color(0.741f, 0.741f, 0f);
            case OBJECT_TYPE.DISC_BLUE:
            case OBJECT_TYPE.RING_BLUE:
                return Color.blue;
            case OBJECT_TYPE.DISC_YELLOW:
            case OBJECT_TYPE.RING_YELLOW:
                return new Color(1f, 1f, 0f, 1f);
            case OBJECT_TYPE.DISC_RED:
            case OBJECT_TYPE.RING_RED:
                return Color.red;
            default:
                return Color.white;
            }
        }
    }

    public Color customColor;

    public bool overrideColor;

    /// <summary>
    /// Rotation in 45-degree steps. The setter also rewrites m_Angle and the animation frames
    /// through SetAngleFromRotation.
    /// </summary>
    public int rotation
    {
        get
        {
            return _rotation;
        }
        set
        {
            _rotation = value;
            SetAngleFromRotation();
        }
    }
    private int _rotation;

    public ItemView(ObjectModel a_ObjectModel, bool a_Animated)
        : base(a_ObjectModel, a_Animated)
    {
        if (a_ObjectModel.type == OBJECT_TYPE.PLAYER)
        {
            // The player type has its own prefab, unlike every other type.
            objectPrefab = Resources.Load("Models/Player3DPrefab_Name");
        }
        else
        {
            // The 2D prefab path is built from the lower-cased type name. For example, a type
            // named CONE loads "Models/conePrefab".
            objectPrefab = Resources.Load("Models/" + a_ObjectModel.type.ToString().ToLower(CultureInfo.InvariantCulture) + "Prefab");
        }
        if (objectPrefab == null)
        {
            Debug.Log("Object Prefab is null");
        }
        objectPrefab3D = (GameObject)Resources.Load("Items/Prefabs/" + a_ObjectModel.type.ToString().ToLower(CultureInfo.InvariantCulture));
        // The default scale and starting yaw come from the 3D prefab, when one exists. Coach
        // figures always start at 90 degrees.
        if (objectPrefab3D != null)
        {
            defaultScale = objectPrefab3D.transform.localScale;
            m_Angle = objectPrefab3D.transform.eulerAngles.y;
            if (m_ObjectModel.type == OBJECT_TYPE.COACH_BLACK || m_ObjectModel.type == OBJECT_TYPE.COACH_YELLOW || m_ObjectModel.type == OBJECT_TYPE.COACH_BROWN)
            {
                m_Angle = 90f;
            }
        }
        else
        {
            Debug.Log(m_ObjectType + " nao possui modelo 3D");
        }
    }

    public static Vector3 DefaultScaleForItemType(OBJECT_TYPE type)
    {
        GameObject gameObject;
        if (type == OBJECT_TYPE.PLAYER)
        {
            gameObject = (GameObject)Resources.Load("Models/Player3DPrefab_Name");
        }
        else
        {
            gameObject = (GameObject)Resources.Load("Models/" + type.ToString().ToLower(CultureInfo.InvariantCulture) + "Prefab");
        }
        // The result is the 2D prefab's local scale times the user's item scale setting. It uses
        // the same path rules as the constructor.
        return gameObject.transform.localScale * UserSettings.ItemScale;
    }

    public void SetCustomProperties(CustomProperties customProperties)
    {
        customProp = customProperties;
        // Decodes any stored image bytes right away, instead of waiting for the first texture
        // request.
        customProp.GetItemTexture();
    }

    public bool ChangeSize(bool sizeUp)
    {
        // Returns true only when this step lands exactly on a limit. It returns false without
        // changing size when already at that limit, in which case previousSize equals size.
        previousSize = size;
        if ((sizeUp && size == MAX_SIZE) || (!sizeUp && size == MIN_SIZE))
        {
            return false;
        }
        if (sizeUp)
        {
            size = GetNextUp(previousSize);
            return size == MAX_SIZE;
        }
        size = GetNextDown(previousSize);
        return size == MIN_SIZE;
    }

    private int GetNextUp(int current)
    {
        // Finds the smallest size whose multiplier reaches the current multiplier times 1.1,
        // rounded to one decimal. For example, size 0 (1.0) targets 1.1 and gives 1, and size 50
        // (6.0) targets 6.6 and gives 56, so steps grow with size.
        float targetMultiplier = (float)Math.Round(GetSizeMultiplier(current) * 1.1f, 1);
        int i = current;
        while (++i <= MAX_SIZE && !(GetSizeMultiplier(i) >= targetMultiplier))
        {
        }
        if (i > MAX_SIZE)
        {
            i = MAX_SIZE;
        }
        Debug.Log("Size: " + i);
        return i;
    }

    private int GetNextDown(int current)
    {
        // Mirrors GetNextUp by dividing by 1.1. For example, size 0 (1.0) targets round(0.909) =
        // 0.9 and gives -1. Results below MIN_SIZE are clamped.
        float targetMultiplier = (float)Math.Round(GetSizeMultiplier(current) / 1.1f, 1);
        int i = current;
        while (--i >= MIN_SIZE && !(GetSizeMultiplier(i) <= targetMultiplier))
        {
        }
        if (i < MIN_SIZE)
        {
            i = MIN_SIZE;
        }
        Debug.Log("Size: " + i);
        return i;
    }

    public float GetSizeMultiplier(bool current)
    {
        float increment = (current ? ((float)size / 10f) : ((float)previousSize / 10f));
        return 1f + increment;
    }

    public float GetSizeMultiplier(int index)
    {
        float increment = (float)index / 10f;
        return 1f + increment;
    }

    public float GetSizeMultiplier3D(bool current)
    {
        // The 3D multiplier is capped at 10, which MAX_SIZE 90 reaches exactly.
        return Mathf.Min(((current ? ((float)size / 10f) : ((float)previousSize / 10f)) + 1f), MAX_3D_SIZE_MULTIPLIER);
    }

    public float GetTotalSizeMultiplier()
    {
        // Ratio of the new multiplier to the old one. For example, going from size 0 to 1 gives
        // 1.1/1.0 = 1.1.
        return GetSizeMultiplier(current: true) / GetSizeMultiplier(current: false);
    }

    public Vector3 GetRotationVector()
    {
        int rotationSteps = 0;
        if (m_ObjectModel.RotatesWithCamera)
        {
            _ = BoardManager.m_CurrentBoardView.m_Camera.cameraIndex;
            int rotationAngle = BoardManager.m_CurrentBoardView.m_Camera.GetRotationAngle();
            int stepsPerTurn = 8;
            // Steps are relative to the camera's rotation and wrapped into 0 to 7 when negative.
            // For example, rotation 1 with camera angle 3 gives -2, which becomes 6, or 270
            // degrees.
            rotationSteps = rotation - rotationAngle;
            if (rotationSteps < 0)
            {
                rotationSteps += stepsPerTurn;
            }
        }
        else
        {
            Debug.LogError("Calling rotation for non-rotatable object!", m_AssociatedGameObject);
        }
        return new Vector3(0f, 45 * rotationSteps, 0f);
    }

    public void SetRotationFromCameraIndex()
    {
        if (m_ObjectModel.RotatesWithCamera)
        {
            rotation = BoardManager.m_CurrentBoardView.m_Camera.GetRotationAngle();
        }
    }

    public void SetRotationFromAngle()
    {
        // Inverse of SetAngleFromRotation. For example, an angle of 180 with a prefab yaw of 90
        // gives 2 steps. It writes _rotation directly, so the setter does not rewrite m_Angle or
        // the frames.
        float relativeAngle = m_Angle - objectPrefab3D.transform.eulerAngles.y;
        _rotation = Mathf.RoundToInt(relativeAngle / 45);
    }

    public void RemoveCustomColor()
    {
        // RemoveCustomColor and SetCustomColor both do nothing for item types without
        // HasCustomColor.
        if (m_ObjectModel.HasCustomColor)
        {
            overrideColor = false;
            ApplyCustomColor();
        }
    }

    public void SetCustomColor(Color c)
    {
        if (m_ObjectModel.HasCustomColor)
        {
            overrideColor = true;
            customColor = c;
            ApplyCustomColor();
        }
    }

    public void ApplyCustomColor()
    {
        if (!m_ObjectModel.HasCustomColor)
        {
            return;
        }
        List<Renderer> renderers = new List<Renderer>();
        if (!(m_AssociatedGameObject != null))
        {
            return;
        }
        // Inactive children are included, so hidden parts get the colour too.
        m_AssociatedGameObject.GetComponentsInChildren(includeInactive: true, renderers);
        foreach (Renderer childRenderer in renderers)
        {
            // Coach figures take their colour through _Tex1Color. Other types set both the main
            // colour and _Color when the shader has it.
            if (m_ObjectModel.type == OBJECT_TYPE.COACH_BLACK || m_ObjectModel.type == OBJECT_TYPE.COACH_BROWN || m_ObjectModel.type == OBJECT_TYPE.COACH_YELLOW)
            {
                childRenderer.material.SetColor("_Tex1Color", overrideColor ? customColor : defaultColor);
            }
            else
            {
                childRenderer.material.color = (overrideColor ? customColor : defaultColor);
                try
                {
                    if (childRenderer.material.HasProperty("_Color"))
                    {
                        childRenderer.material.SetColor("_Color", overrideColor ? customColor : defaultColor);
                    }
                }
                catch
                {
                }
            }
        }
    }

    public void SetAngleFromRotation()
    {
        float y = objectPrefab3D.transform.eulerAngles.y;
        // The angle is the prefab yaw plus 45 degrees per step. For example, a yaw of 90 with
        // rotation 2 gives 180. On animated boards every frame gets the same angle.
        m_Angle = y + (float)(rotation * 45);
        if (!BoardManager.IsCurrentBoardAnimated())
        {
            return;
        }
        for (int i = 0; i < m_FrameList.Count; i++)
        {
            m_FrameList[i].m_Angle = m_Angle;
        }
    }

    public bool ChangeItemScale(bool up)
    {
        bool result = ChangeSize(up);
        UpdateItemScale();
        return result;
    }

    private void UpdateItemScale()
    {
        // The object is scaled relative to its current scale, by the new multiplier over the old
        // one.
        float sizeMultiplier = GetSizeMultiplier(current: false);
        float scaleRatio = GetSizeMultiplier(current: true) / sizeMultiplier;
        // A zero ratio reverts size to previousSize, and the recursive call then applies a ratio
        // of 1.
        if (scaleRatio == 0f)
        {
            size = previousSize;
            UpdateItemScale();
        }
        else
        {
            GameObjectManager.UpdateObjectScale(m_AssociatedGameObject, scaleRatio);
        }
    }
}
