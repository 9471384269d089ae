/*
 * Dresses the 3D field for the FieldTexture held by BoardManager's current board view. It writes
 * textures and colours to material slot 1 of the field renderers and toggles goals, sport-specific
 * props and ad objects. SetCustomFieldTexture swaps in a photo field and hides ads and goals;
 * SetFieldTexture brings the standard field back and reverses that. SetFieldTexture records
 * currentBgColor, and SetDefaultShader uses whatever was last recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class View3D : MonoBehaviour 
{
    public TextureSpritePair[] textureSpritePairs;
    public Texture2D defaultBGTexture;
    public Color defaultBGColor;
    public Renderer fieldRenderer;
    public Renderer murawaRenderer;
    public Color defaultMurawaColor;

    public GameObject goalsParent;

    public GameObject rugby;
    public GameObject fieldHockey;
    public GameObject lacrosse;
    public GameObject floorball;

    public RectToScreen overviewCamera;

    public List<FieldModel.FieldTexture> goaledTextures = new List<FieldModel.FieldTexture>();

    public GameObject customField;
    public Renderer customFieldRenderer;

    public GameObject[] adsToHide;

    public Camera eightBitModeCamera;
    public CardboardCamera3D cardboardCamera;
    public Shader defaultFieldShader;
    public Shader defaultEightBitFieldShader;

    public Color currentBgColor;


    private UnityEngine.UI.Image _overviewField;
    /// <summary>
    /// Fetched from UIMaster's overview camera rect on first use and cached; Unity's null check on
    /// a destroyed Image triggers a fresh lookup.
    /// </summary>
    private UnityEngine.UI.Image overviewField
    {
        get
        {
            if(_overviewField == null)
            {
                _overviewField = UIMaster.Instance.threeDUI.overviewCameraRect.GetComponent<UnityEngine.UI.Image>();
            }
            return _overviewField;
        }
    }

    public void SetupCollider(BoxCollider bc)
    {
        // A PHOTO field gets a 2.3 × 2 × 2 collider; every other texture gets 2.1 × 2.1 × 2.
        if (BoardManager.m_CurrentBoardView.m_FieldModel.currentTexture == FieldModel.FieldTexture.PHOTO)
        {
            bc.size = new Vector3(2.3f, 2f, 2f);
        }
        else
        {
            bc.size = new Vector3(2.1f, 2.1f, 2f);
        }
    }

    /// <summary>
    /// Renderer.materials yields this renderer's own material instances, so the shared asset is
    /// untouched. In eight-bit mode the default background colour becomes white, while any other
    /// colour is kept. If the shader for the requested mode is null, nothing changes.
    /// </summary>
    public void SetDefaultShader(bool eightBit)
    {
        if (!eightBit && defaultFieldShader != null)
        {
            fieldRenderer.materials[1].shader = defaultFieldShader;
            fieldRenderer.materials[1].SetColor("_Color", currentBgColor);
        }
        else if(eightBit && defaultEightBitFieldShader != null)
        {
            fieldRenderer.materials[1].shader = defaultEightBitFieldShader;
            if(currentBgColor == defaultBGColor)
            {
                fieldRenderer.materials[1].SetColor("_Color", Color.white);
            }
            else
            {
                fieldRenderer.materials[1].SetColor("_Color", currentBgColor);
            }
        }
    }

    public void SetCustomFieldTexture(Texture texture)
    {
        customFieldRenderer.materials[1].SetTexture("_BlendTex", texture);
        customField.SetActive(true);
        fieldRenderer.gameObject.SetActive(false);

        // A black photo background drops the base texture and uses the model's photoBGColor as a
        // flat tint; otherwise the default background texture and colour are restored.
        if (BoardManager.m_CurrentBoardView.m_FieldModel.fieldPhotoBGIsBlack)
        {
            customFieldRenderer.materials[1].SetTexture("_MainTex", null);
            customFieldRenderer.materials[1].SetColor("_Color", BoardManager.m_CurrentBoardView.m_FieldModel.photoBGColor);
        }
        else
        {
            customFieldRenderer.materials[1].SetTexture("_MainTex", defaultBGTexture);
            customFieldRenderer.materials[1].SetColor("_Color", defaultBGColor);
        }
        
        foreach(GameObject go in adsToHide)
        {
            go.SetActive(false);
        }

        goalsParent.SetActive(false);
    }

    public void SetFieldTexture(Texture fieldTexture)
    {
        var currentFieldTexture = BoardManager.m_CurrentBoardView.m_FieldModel.currentTexture;

        // Undoes SetCustomFieldTexture by showing the standard field and ads and hiding the custom
        // field.
        fieldRenderer.gameObject.SetActive(true);
        if(customFieldRenderer != null)
        {
            customFieldRenderer.gameObject.SetActive(false);
        }

        if (adsToHide != null)
        {
            foreach (GameObject go in adsToHide)
            {
                go.SetActive(true);
            }
        }

        fieldRenderer.materials[1].SetTexture("_BlendTex", fieldTexture);

        // The ground colour is reset first, so only a solid-background pair below overrides it.
        murawaRenderer.materials[0].SetColor("_Color", defaultMurawaColor);

        // Goals appear only for textures listed in goaledTextures.
        goalsParent.SetActive(goaledTextures.Contains(currentFieldTexture));

        // The first pair matching the current texture wins; when none matches, the overview
        // sprite, background and currentBgColor keep their previous values.
        for (int i = 0; i < textureSpritePairs.Length; i++)
        {
            if (textureSpritePairs[i].fieldTexture == currentFieldTexture)
            {
                overviewField.sprite = textureSpritePairs[i].fieldSprite;

                if (textureSpritePairs[i].solidBG)
                {
                    fieldRenderer.materials[1].SetTexture("_MainTex", null);
                    fieldRenderer.materials[1].SetColor("_Color", textureSpritePairs[i].bgColor);
                    currentBgColor = textureSpritePairs[i].bgColor;
                    murawaRenderer.materials[0].SetColor("_Color", textureSpritePairs[i].bgColor);
                }
                else
                {
                    fieldRenderer.materials[1].SetTexture("_MainTex", defaultBGTexture);
                    fieldRenderer.materials[1].SetColor("_Color", defaultBGColor);
                    currentBgColor = defaultBGColor;
                }
                break;
            }
        }

        // Each sport prop is shown only when its texture is current; an unassigned prop is
        // skipped.
        if (lacrosse != null)
        {
            lacrosse.gameObject.SetActive(currentFieldTexture == FieldModel.FieldTexture.LACROSSE);
        }

        if (floorball != null)
        {
            floorball.gameObject.SetActive(currentFieldTexture == FieldModel.FieldTexture.FLOORBALL);
        }

        // The GAA goals are looked up by child name; Transform.Find also finds inactive children,
        // so the lookup works even when goalsParent was just deactivated.
        var gaa = goalsParent.transform.Find("GAA");
        if (gaa != null)
        {
            if (currentFieldTexture == FieldModel.FieldTexture.GAA)
            {
                gaa.gameObject.SetActive(true);
            }
            else
            {
                gaa.gameObject.SetActive(false);
            }
        }

        if (rugby != null)
        {
            if (currentFieldTexture == FieldModel.FieldTexture.RUGBY)
            {
                rugby.gameObject.SetActive(true);
            }
            else
            {
                rugby.gameObject.SetActive(false);
            }
        }

        if (fieldHockey != null)
        {
            if (currentFieldTexture == FieldModel.FieldTexture.FIELDHOCKEY)
            {
                fieldHockey.gameObject.SetActive(true);
            }
            else
            {
                fieldHockey.gameObject.SetActive(false);
            }
        }
    }

    public void SetOverviewCameraRect(RectTransform rectTransform)
    {
        // Without an overviewCamera assigned, the rect is ignored.
        if (overviewCamera != null)
        {
            overviewCamera.containerRectTransform = rectTransform;
        }
    }
}
