/*
 * Ties one ink Stroke to the Unity objects that draw it. Both constructors record the stroke's
 * scaled width and world-space points. The first converts normalized stroke points using the board
 * collider's bounds and defers building; the second adopts an already drawn VectorLine and wires
 * its collider, selection outline and StrokeMapToGameObject at once. Show builds lazily through
 * CreateGameObject, which draws, colours and wires the line, computes xy bounds and adds an
 * optional shaded backdrop. Hide destroys all of it, so a later Show rebuilds from m_SpacePoints.
 */
using TaldeLin.Prancheta.TPInk;
using UnityEngine;
using Color = UnityEngine.Color;
using System;


public class StrokeGameObject
{
    /// <summary>
    /// Alpha of the shaded fill colour written to _ShadedColor; the ink colour's rgb is kept.
    /// </summary>
    public static float DEFAULT_ALPHA_SHADE = .5f;

    // Space points of the stroke path.
    public Vector3[] m_SpacePoints;
    public VectorLine m_VectorLine;
    public GameObject m_InkGameObject;                                  //< The game object with ink
    public GameObject m_ShadedGameObject;                               //< The game object with shaded ink(maybe Circle or Rectangle, with the center an Ink and the others shaded)
    public MeshCollider meshCollider;									// The ink collider
    /// <summary>
    /// These statics are filled on first use by the getters below or by CreateShadedGameObject,
    /// then shared by every stroke.
    /// </summary>
    static Material VECTOR_MATERIAL;									//< The ink material that goes over the 3D object
    static Shader REGULAR_SHADER;
    static Shader SHADOW_SHADER;
    static UnityEngine.Object SHADED_OBJECT_RESOURCE = null;
    float m_Width;														// The width of the ink
    float m_Height;														// The height of the ink
    public Stroke m_AssociatedStroke;									// The stroke model of the ink

    public static Shader InkShader
    {
        get
        {
            // Shader.Find runs again on each access while it still returns null; after the first
            // success the cached shader is reused.
            if (REGULAR_SHADER == null)
            {
                REGULAR_SHADER = Shader.Find("Ink");
            }
            return REGULAR_SHADER;
        }
    }
    public static Shader InkShadowShader
    {
        get
        {
            if (SHADOW_SHADER == null)
            {
                SHADOW_SHADER = Shader.Find("Ink Shadow");
            }
            return SHADOW_SHADER;
        }
    }
    
    public static Material InkMaterial
    {
        get
        {
            if (VECTOR_MATERIAL == null)
            {
                VECTOR_MATERIAL = Resources.Load("Materials/InkMaterial") as Material;
            }
            return VECTOR_MATERIAL;
        }
    }

    /// <summary>
    /// Bounds start inverted so the first point sets all four. CreateGameObject fills them from the
    /// x and y of the space points, and MovePoints shifts them.
    /// </summary>
    float minX = Single.MaxValue;
    float minY = Single.MaxValue;
    float maxX = -Single.MaxValue;
    float maxY = -Single.MaxValue;

    public StrokeGameObject(Stroke a_Stroke, InkOverlay a_InkOverlay)
    {
        // Builds no game object; it only converts the stroke into world points for Show to draw
        // later.
        m_AssociatedStroke = a_Stroke;

        Vector3 topLeft;
        Vector2 scale;
        Point[] points;

        // Space points are in Viewport for some reason, so they need to get translated into world axis
        var boardModel = a_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds;
        // Top-left corner of the board in world space. Stroke Y is measured downward from it,
        // hence the subtraction below.
        topLeft = new Vector3(boardModel.min.x, boardModel.max.y, boardModel.min.z);
        scale = new Vector2(boardModel.size.x, boardModel.size.y);

        // Ink width is in Viewport
        m_Width = a_Stroke.DrawingAttributes.Width * Stroke.InkWidthScale * Main.scaleRatio;
        m_Height = a_Stroke.DrawingAttributes.Height * Stroke.InkWidthScale * Main.scaleRatio;

        // With fewer than two points m_SpacePoints stays null, so CreateGameObject returns early
        // and Show displays nothing.
        points = a_Stroke.GetPoints();

        // Less than 2 points can't be part of a stroke
        if (points.Length < 2)
            return;

        // Transform the points from viewport to world ( parent position + viewport position * parent scale )
        m_SpacePoints = new Vector3[points.Length];
        // Example: bounds with min x -5, max y 3 and size 10 by 6, and point (0.5, 0.25), give x 0
        // and y 1.5; z is the board's min z minus InkOverlay.DEFAULT_Z.
        for (int i = 0; i < points.Length; i++)
        {
            // The board should be translated from viewport to world the same way here and in the camera trigger events sender
            m_SpacePoints[i] = new Vector3(topLeft.x + points[i].X * scale.x, topLeft.y - points[i].Y * scale.y, topLeft.z - InkOverlay.DEFAULT_Z);
        }
    }

    // The SpacePoints represent and are assumed to be points representing the middle of the ink, so the mesh will expand around it
    public StrokeGameObject(Stroke a_Stroke, VectorLine a_VectorLine, Vector3[] a_SpacePoints)
    {
        m_AssociatedStroke = a_Stroke;
        m_InkGameObject = a_VectorLine.vectorObject;
        m_Width = a_Stroke.DrawingAttributes.Width * Stroke.InkWidthScale * Main.scaleRatio;
        m_Height = a_Stroke.DrawingAttributes.Height * Stroke.InkWidthScale * Main.scaleRatio;
        m_SpacePoints = a_SpacePoints;
        m_VectorLine = a_VectorLine;
        // Layer 11 is set on the ink object here and in CreateGameObject, and on the shaded
        // object, so all stroke visuals share one layer.
        m_InkGameObject.layer = 11;

        meshCollider = m_InkGameObject.AddComponent<MeshCollider>();
        // Uses colliderMesh when the line built one, else the render mesh; CreateGameObject makes
        // the same choice.
        meshCollider.sharedMesh = (a_VectorLine.colliderMesh != null) ? a_VectorLine.colliderMesh : a_VectorLine.mesh;

        Renderer inkRenderer = m_InkGameObject.GetComponent<Renderer>();
        if (inkRenderer != null)
        {
            SetupOutlineObject(inkRenderer, m_InkGameObject);
        }

        meshCollider.transform.parent = m_InkGameObject.transform;

        StrokeMapToGameObject map = (StrokeMapToGameObject) m_InkGameObject.AddComponent(typeof(StrokeMapToGameObject));
        map.SetStrokeGameObject(this);
    }
    GameObject CreateGameObject()
    {
        // An existing ink object only gets its shaded backdrop, if that is missing; nothing is
        // redrawn.
        if (m_InkGameObject != null)
        {
            CreateShadedGameObject();
            return m_InkGameObject;
        }

        if (m_SpacePoints == null)
            return null;
        bool createCollider = true;
        
        // Width is divided by the current global camera's scale entry, so a larger entry draws the
        // same stroke thinner.
        float inkWidth = m_Width / SportsPositions.CameraObjectScales[BoardManager.lastGlobalCamera.cameraIndex];
        // Strokes of two or three points whose first two points lie within about 0.0707 units
        // (squared distance under 0.005) get no collider. For example, points 0.05 apart give
        // 0.0025, so the stroke is drawn without a collider.
        if (m_SpacePoints.Length == 2 || m_SpacePoints.Length == 3)
        {
            if ((m_SpacePoints[1] - m_SpacePoints[0]).sqrMagnitude < .005f)
            {
                createCollider = false;
            }
        }
        m_VectorLine = new VectorLine("", m_SpacePoints, InkMaterial, inkWidth);
        m_VectorLine.applyInflateOnCollider = InkCollector.inflateInkCollider;
        // Remote INFLATE_INK_TOUCH_WIDTH_PX, falling back to InkCollector.defaultInflateWidth, is
        // multiplied by scaleRatio and halved; 20 px at scaleRatio 1.5 gives 15.
        m_VectorLine.applyInflateWidth = RemoteSettings.GetInt("INFLATE_INK_TOUCH_WIDTH_PX", InkCollector.defaultInflateWidth) * Main.scaleRatio / 2f;
        
        Vector.DrawLine3D(m_VectorLine);
        m_VectorLine.ReleaseResourcesAfterDrawIfLineIsStatic(false);
        m_InkGameObject = m_VectorLine.vectorObject;

        // Set appropriate color from stroke
        Color color = new Color(m_AssociatedStroke.DrawingAttributes.m_Color.r, m_AssociatedStroke.DrawingAttributes.m_Color.g, m_AssociatedStroke.DrawingAttributes.m_Color.b);
        Renderer inkRenderer = m_InkGameObject.GetComponent<Renderer>();
        inkRenderer.materials[0].color = color;
        inkRenderer.materials[0].SetColor("_Color", color);
        inkRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        inkRenderer.receiveShadows = false;

        // Set inkGameObject layer
        m_InkGameObject.layer = 11;
        if (createCollider)
        {
            meshCollider = m_InkGameObject.AddComponent<MeshCollider>();
            meshCollider.sharedMesh = (m_VectorLine.colliderMesh != null) ? m_VectorLine.colliderMesh : m_VectorLine.mesh;
        }

        if (inkRenderer != null)
        {
            SetupOutlineObject(inkRenderer, m_InkGameObject);
        }

        // The map component registers the object with StrokesParent, which reparents it and resets
        // its local position, rotation and scale to identity.
        StrokeMapToGameObject map = (StrokeMapToGameObject) m_InkGameObject.AddComponent(typeof(StrokeMapToGameObject));
        map.SetStrokeGameObject(this);

        // Create ink shade
        for (int i = 0; i < m_SpacePoints.Length; i++)
        {
            if (m_SpacePoints[i][0] < minX)
                minX = m_SpacePoints[i][0];
            if (m_SpacePoints[i][0] > maxX)
                maxX = m_SpacePoints[i][0];
            if (m_SpacePoints[i][1] < minY)
                minY = m_SpacePoints[i][1];
            if (m_SpacePoints[i][1] > maxY)
                maxY = m_SpacePoints[i][1];
        }

        CreateShadedGameObject();
        
        return null;
    }
    //Create a ink selectable object with its own parameters
    void SetupOutlineObject(Renderer inkRenderer, GameObject parent)
    {
        // A new InkSelectPrefab instance is made on every call and parented to the ink object; its
        // InkSelectableObject, if present, receives this wrapper and the ink renderer.
        GameObject newObj = UnityEngine.Object.Instantiate(Resources.Load("Utils/InkSelectPrefab")) as GameObject;
        newObj.transform.parent = parent.transform;

        InkSelectableObject selectScript = newObj.GetComponent<InkSelectableObject>();
        if (selectScript != null)
        {
            selectScript.SetStrokeGameObject(this, inkRenderer);
        }
    }
    //Create a shaded game object
    void CreateShadedGameObject()
    {
        // At most one shaded object per wrapper. A destroyed one compares equal to null in Unity,
        // so it is rebuilt after Hide.
        if (m_ShadedGameObject != null)
            return;
        if (m_AssociatedStroke != null && m_AssociatedStroke.ExtendedProperties != null && (m_AssociatedStroke.ExtendedProperties.Contains(InkDefines.STROKE_SHADED_RECT) || m_AssociatedStroke.ExtendedProperties.Contains(InkDefines.STROKE_SHADED_CIRCLE)))
        {
            // Example: bounds x 1 to 3 and y 0 to 1 give width 2 and height 1, a local centre of
            // (2, 0.5), a scale of (0.2, 1, 0.1) and texture tiling of (1, 0.5).
            float width = Math.Abs(maxX - minX);
            float height = Math.Abs(maxY - minY);

            if (SHADED_OBJECT_RESOURCE == null)
            {
                SHADED_OBJECT_RESOURCE = Resources.Load("Models/ShadedPrefab");
            }
            m_ShadedGameObject = (GameObject) UnityEngine.Object.Instantiate(SHADED_OBJECT_RESOURCE, m_InkGameObject.transform);
            m_ShadedGameObject.transform.localPosition = new Vector3(minX + width / 2, minY + height / 2, InkOverlay.DEFAULT_Z - 0.01f);
            m_ShadedGameObject.transform.localScale = new Vector3(width / 10, 1, height / 10);

            Renderer inkRenderer = m_InkGameObject.GetComponent<Renderer>();
            Renderer shadedRenderer = m_ShadedGameObject.GetComponent<Renderer>();

            shadedRenderer.materials[0].color = inkRenderer.materials[0].color;
            shadedRenderer.materials[0].SetColor("_ShadedColor", new Color(inkRenderer.materials[0].color.r, inkRenderer.materials[0].color.g, inkRenderer.materials[0].color.b, DEFAULT_ALPHA_SHADE));
            shadedRenderer.materials[0].SetTextureScale("_MainTex", new Vector2(2 * width / 4, 2 * height / 4));

            // Circle strokes turn on the material's _hasMask flag; rectangle strokes leave it at
            // the material's own value.
            if (m_AssociatedStroke.ExtendedProperties.Contains(InkDefines.STROKE_SHADED_CIRCLE))
            {
                shadedRenderer.materials[0].SetFloat("_hasMask", 1);
            }

            m_ShadedGameObject.layer = 11;
            shadedRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            shadedRenderer.receiveShadows = false;
        }
    }
    public void ReleaseGameObject()
    {
        if (m_VectorLine != null)
        {
            m_VectorLine.ReleaseResources();
            if (m_VectorLine.meshFilter != null)
                UnityEngine.Object.Destroy(m_VectorLine.meshFilter);
            // colliderMesh may be the render mesh itself; in that case it is skipped here and
            // destroyed once by the mesh branch below.
            if (m_VectorLine.colliderMesh != null && m_VectorLine.colliderMesh != m_VectorLine.mesh)
            {
                m_VectorLine.colliderMesh.Clear();
                UnityEngine.Object.Destroy(m_VectorLine.colliderMesh);
            }

            if (m_VectorLine.mesh != null)
            {
                m_VectorLine.mesh.Clear();
                UnityEngine.Object.Destroy(m_VectorLine.mesh);
            }


            m_VectorLine.mesh = null;
            m_VectorLine = null;
        }
        // These fields are not set to null. Unity's null comparison on destroyed objects lets Show
        // and CreateShadedGameObject treat them as missing and rebuild them.
        if (m_ShadedGameObject != null)
        {
            UnityEngine.Object.DestroyImmediate(m_ShadedGameObject);
        }
        // We need to destroy in the editor cause otherwise we don't get proper feedback after individually labeling the strokes
        if (m_InkGameObject != null)
        {
            UnityEngine.Object.DestroyImmediate(m_InkGameObject);
        }
    }
    public void Show()
    {
        if (m_InkGameObject == null)
        {
            CreateGameObject();
        }
        // CreateGameObject can leave m_InkGameObject null when the stroke had fewer than two
        // points, hence the second check.
        if (m_InkGameObject != null)
        {
            Renderer inkRenderer = m_InkGameObject.GetComponent<Renderer>();
            inkRenderer.enabled = true;
            m_InkGameObject.SetActive(true);
        }
    }
    public void Hide()
    {
        // Hide destroys rather than deactivates, so each later Show redraws the line, collider,
        // outline and shade from m_SpacePoints.
        ReleaseGameObject();
    }
    public void SetShadow(bool active)
    {
        // Requires a live ink object. Renderer.material gives this object its own material
        // instance, so the shader swap affects only this stroke.
        Renderer inkRenderer = m_InkGameObject.GetComponent<Renderer>();
        inkRenderer.material.shader = active ? InkShadowShader : InkShader;
    }

    public void MovePoints(Vector3 disp)
    {
        // Only the stored points and bounds move; the existing game object and mesh are not
        // touched here.
        if (m_SpacePoints != null)
        {
            for (int j = 0; j < m_SpacePoints.Length; j++)
            {
                m_SpacePoints[j] += disp;
            }
        }

        minX += disp.x;
        minY += disp.y;
        maxX += disp.x;
        maxY += disp.y;
    }

    public bool LikelySameStroke(StrokeGameObject refSGO)
    {
        // False whenever either wrapper lacks a stroke; otherwise the Stroke comparison decides.
        bool ret = false;
        if (m_AssociatedStroke != null && refSGO.m_AssociatedStroke != null)
        {
            ret = m_AssociatedStroke.LikelySameStroke(refSGO.m_AssociatedStroke);
        }
        return ret;
    }
}
