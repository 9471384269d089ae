/*
 * Controls the pitch drawn behind the board: the field texture, loaded from Resources by enum name
 * or from a user photo, and the background material beneath it, which is a tiled grass texture, a
 * per-sport flat colour or user-chosen black-and-white colours. ChangeFieldTexture is the central
 * path: it sets currentTexture, assigns the field texture, then picks the background from the
 * photo and isBlackWhite flags. Every change goes through the FieldController game objects and
 * ends by asking the current board view to recolour its items. The class also keeps a list of
 * stroke game objects and the photo as PNG bytes.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldModel
{
	public enum FieldTexture
	{
		FULL_PITCH = 0,
		FOUNDATION_PITCH = 1,
		PITCH_THIRDS = 2,
		PITCH_QUARTERS = 3,
		PITCH_CHANNELS = 4,
		PITCH_BETWEEN_LINES = 5,
		QUARTERS_AND_THIRDS = 6,
		X1 = 7,
		X2 = 8,
		X3 = 9,
		X4 = 10,
		X5 = 11,
		GUARDIOLA = 12,
		QOIN = 13,
		EMPTY = 14,
		PHOTO = 15,
		GAA = 16,
		HANDBALL_PITCH = 17,
		RUGBY = 18,
		FIELDHOCKEY = 19,
		TENNIS = 20,
		VOLLEY = 21,
		FUT7 = 22,
		TRIANGLE = 23,
		CIRCLE = 24,
		FLOORBALL = 25,
		LACROSSE = 26,
		BADMINTON = 27
	}

	/// <summary>
	/// Only InitializeStrokes (directly or through Initialize) creates this list; the constructor
	/// leaves it null, so AddStroke and DeleteStroke need one of those called first.
	/// </summary>
	private List<GameObject> m_StrokeList;

	public const int DEFAULT_FIELD_PHOTO_WIDTH = 1536;

	public const int DEFAULT_FIELD_PHOTO_HEIGHT = 1024;

	public const int PHOTO_WIDTH_BORDER = 1536;

	public const int PHOTO_HEIGHT_BORDER = 968;

	public FieldTexture currentTexture;

	private Shader backgroundGrassShader;

	private Shader backgroundWhiteShader;

	private const string RESOURCES_FIELD_TEX_PATH = "Textures/Field Textures/";

	private Texture2D fieldPhotoTexture;

	public byte[] fieldPhotoTextureBytes;

	public bool isBlackWhite { get; private set; }

	/// <summary>
	/// Indexed by FieldTexture value; true for the first six pitch layouts and for GAA,
	/// HANDBALL_PITCH and FUT7.
	/// </summary>
	private bool[] hasGoal = new bool[28]
	{
		true, true, true, true, true, true, false, false, false, false,
		false, false, false, false, false, false, true, true, false, false,
		false, false, true, false, false, false, false, false
	};

	public bool isNewPhotoColider = true;

	public Color backgroundColor = Color.white;

	public Color foregroundColor = Color.black;

	public bool fieldPhotoBGIsBlack = true;

	public Color photoBGColor = Color.black;

	/// <summary>
	/// Flat background colour for each FieldTexture; a texture with null here gets the grass
	/// texture instead. Colours are set for FIELDHOCKEY, TENNIS, VOLLEY, FLOORBALL and BADMINTON.
	/// </summary>
	public static Color?[] FieldColor = new Color?[28]
	{
		null, null, null, null, null, null, null, null, null, null,
		null, null, null, null, null, null, null, null, null,
		new Color(0.28627452f, 0.40784314f, 0.5137255f),
		new Color(0.2901961f, 0.57254905f, 0.3137255f),
		new Color(0.21960784f, 0.5647059f, 0.50980395f),
		null, null, null,
		new Color(0.28627452f, 0.40784314f, 0.5137255f),
		null,
		new Color(0.09019608f, 0.17254902f, 0.28627452f)
	};

	/// <summary>
	/// Construction already touches the scene, because the texture setup reaches the
	/// FieldController game objects.
	/// </summary>
	public FieldModel()
	{
		InitializeFieldTextures();
	}

	public void Initialize()
	{
		InitializeStrokes();
		InitializeFieldTextures();
	}

	public void InitializeStrokes()
	{
		m_StrokeList = new List<GameObject>();
	}

	public void AddStroke(GameObject a_Stroke)
	{
		m_StrokeList.Add(a_Stroke);
	}

	public void DeleteStroke(GameObject a_Stroke)
	{
		m_StrokeList.Remove(a_Stroke);
	}

	public bool fieldHasGoal()
	{
		// The length check makes any value beyond the table return false instead of throwing.
		if ((int)currentTexture < hasGoal.Length && hasGoal[(int)currentTexture])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The shaders must be found before ChangeFieldTexture runs, because the background methods it
	/// calls assign them.
	/// </summary>
	private void InitializeFieldTextures()
	{
		backgroundGrassShader = Shader.Find("Unlit/Texture");
		backgroundWhiteShader = Shader.Find("Unlit/Color");
		ChangeFieldTexture();
	}

	private void SetupGrass()
	{
		Material material = FieldController.GetFieldBGGameObject().GetComponent<Renderer>().material;
		if (Main.isFieldScaleForNot43)
		{
			material.mainTextureScale = new Vector2(5f, 5f);
			material.SetTextureOffset("_MainTex", new Vector2(0.6f, 0f));
		}
		else
		{
			material.mainTextureScale = new Vector2(5.1f, 5f);
			material.SetTextureOffset("_MainTex", new Vector2(0.344f, 0f));
		}
	}

	public void SetBlackAndWhite(bool blackWhite, Color background, Color foreground)
	{
		isBlackWhite = blackWhite;
		if (blackWhite)
		{
			ChangeToWhiteBackground(background, foreground);
		}
		else
		{
			ChangeToGrassBackground();
		}
	}

	public void SetBlackAndWhite(bool blackWhite)
	{
		SetBlackAndWhite(blackWhite, backgroundColor, foregroundColor);
	}

	/// <summary>
	/// Used for photos on a solid background: the field is tinted white so the photo shows in its
	/// own colours.
	/// </summary>
	private void ChangeBackgroundColor(Color bgColor)
	{
		Material material = FieldController.GetFieldBGGameObject().GetComponent<Renderer>().material;
		material.shader = backgroundWhiteShader;
		material.renderQueue = 1997;
		material.color = bgColor;
		FieldController.GetFieldGameObject().GetComponent<Renderer>().material.color = Color.white;
		FieldController.GetFieldSecondaryBGGameObject().SetActive(false);
	}

	private void ChangeToWhiteBackground(Color bgColor, Color foreColor)
	{
		if (currentTexture != FieldTexture.PHOTO)
		{
			Material material = FieldController.GetFieldBGGameObject().GetComponent<Renderer>().material;
			material.shader = backgroundWhiteShader;
			material.renderQueue = 1997;
			material.color = bgColor;
			FieldController.GetFieldGameObject().GetComponent<Renderer>().material.color = foreColor;
		}
		else
		{
			FieldController.GetFieldGameObject().GetComponent<Renderer>().material.color = Color.white;
		}
		FieldController.GetFieldSecondaryBGGameObject().SetActive(false);
		ChangeItemsColors();
		isBlackWhite = true;
	}

	private void ChangeToGrassBackground()
	{
		// A photo on a black background keeps its background material unchanged; otherwise the
		// texture's FieldColor entry decides between grass and a flat colour.
		if (currentTexture != FieldTexture.PHOTO || !fieldPhotoBGIsBlack)
		{
			Material material = FieldController.GetFieldBGGameObject().GetComponent<Renderer>().material;
			if (!FieldColor[(int)currentTexture].HasValue)
			{
				material.shader = backgroundGrassShader;
				material.renderQueue = 1997;
				SetupGrass();
			}
			else
			{
				material.shader = backgroundWhiteShader;
				material.renderQueue = 1997;
				material.color = FieldColor[(int)currentTexture].Value;
			}
		}
		FieldController.GetFieldGameObject().GetComponent<Renderer>().material.color = Color.white;
		FieldController.GetFieldSecondaryBGGameObject().SetActive(false);
		ChangeItemsColors();
		isBlackWhite = false;
	}

	private void ChangeItemsColors()
	{
		if (!(BoardManager.m_CurrentBoardView == null))
		{
			BoardManager.m_CurrentBoardView.ChangeItemsColors();
		}
	}

	public void ChangeFieldTexture(FieldTexture texture = FieldTexture.FULL_PITCH)
	{
		currentTexture = texture;
		bool photoShown = false;
		if (texture == FieldTexture.PHOTO)
		{
			if (fieldPhotoTextureBytes != null)
			{
				fieldPhotoTexture = new Texture2D(DEFAULT_FIELD_PHOTO_WIDTH, DEFAULT_FIELD_PHOTO_HEIGHT, TextureFormat.ARGB32, mipChain: false);
				fieldPhotoTexture.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
				fieldPhotoTexture.filterMode = QualityDefines.defaultHiResFilterMode;
				fieldPhotoTexture.wrapMode = TextureWrapMode.Clamp;
				// LoadImage replaces the placeholder size with the image's own dimensions.
				fieldPhotoTexture.LoadImage(fieldPhotoTextureBytes);
				FieldController.GetFieldGameObject().GetComponent<Renderer>().material.mainTexture = fieldPhotoTexture;
				photoShown = true;
			}
			else
			{
				// With no photo bytes the full pitch is drawn, although currentTexture stays
				// PHOTO.
				FieldController.GetFieldGameObject().GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture2D>("Textures/Field Textures/" + FieldTexture.FULL_PITCH);
			}
		}
		else
		{
			// The enum name forms the resource path, so TENNIS loads "Textures/Field
			// Textures/TENNIS".
			FieldController.GetFieldGameObject().GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture2D>("Textures/Field Textures/" + currentTexture);
		}
		// A shown photo with a black background takes priority over black-and-white mode, which
		// takes priority over grass.
		if (photoShown && fieldPhotoBGIsBlack)
		{
			ChangeBackgroundColor(photoBGColor);
		}
		else if (isBlackWhite)
		{
			ChangeToWhiteBackground(backgroundColor, foregroundColor);
		}
		else
		{
			ChangeToGrassBackground();
		}
	}

	/// <summary>
	/// Keeps PNG bytes of the photo so GetPhotoTextureBytes and a later ChangeFieldTexture(PHOTO)
	/// can rebuild it; the background is left unchanged.
	/// </summary>
	public void SetFieldPhotoTexture(Texture2D photoTexture)
	{
		currentTexture = FieldTexture.PHOTO;
		fieldPhotoTexture = photoTexture;
		FieldController.GetFieldGameObject().GetComponent<Renderer>().material.mainTexture = photoTexture;
		fieldPhotoTextureBytes = fieldPhotoTexture.EncodeToPNG();
	}

	/// <summary>
	/// Returns the zero vector unless a photo texture is current.
	/// </summary>
	public Vector2 GetFieldTextureDimension()
	{
		if (fieldPhotoTexture != null && currentTexture == FieldTexture.PHOTO)
		{
			return new Vector2(fieldPhotoTexture.width, fieldPhotoTexture.height);
		}
		return default(Vector2);
	}

	/// <summary>
	/// True for photos at least 1.5 times wider than tall: 1536x1024 gives exactly 1.5 and passes,
	/// while 1024x768 gives about 1.33 and fails.
	/// </summary>
	public bool IsNewPhotoBoard()
	{
		if (fieldPhotoTexture != null && currentTexture == FieldTexture.PHOTO && (float)fieldPhotoTexture.width / (float)fieldPhotoTexture.height >= 1.5f)
		{
			return true;
		}
		return false;
	}

	public static string GetTexturePath(FieldTexture texture)
	{
		return "Textures/Field Textures/" + texture;
	}

	/// <summary>
	/// Returns null for non-photo fields; otherwise the stored bytes come first, and failing those
	/// a fresh PNG encoding of the texture.
	/// </summary>
	public byte[] GetPhotoTextureBytes()
	{
		if (currentTexture != FieldTexture.PHOTO)
		{
			return null;
		}
		if (fieldPhotoTextureBytes != null)
		{
			return fieldPhotoTextureBytes;
		}
		return (fieldPhotoTexture != null) ? fieldPhotoTexture.EncodeToPNG() : null;
	}
}
