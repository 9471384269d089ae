/*
 * Turns the current board into exported files: JPEG screenshots rendered from one or more cameras
 * through an offscreen render texture, 360 equirectangular images, image or PDF documents laid out
 * by DocumentExportManager, H.264 videos fed frame by frame into an FFmpeg pipe, and multi-file
 * repository uploads. Many entry points start a coroutine on Main.Instance so the work can span
 * frames behind an activity indicator, often ending with a confirmation dialog and an analytics
 * event. Video export relies on static state that ExportAnim_StartVideo sets, each
 * ExportAnim_AddCurrentFrame uses and ExportAnim_FinishVideoAndMoveToCameraRoll tears down, so the
 * three must run in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Integration.API;
using static Integration.API.InterfaceModels;
using UnityEngine;
using System.Text;
using Newtonsoft.Json;
using UnityEngine.U2D;
using sharpPDF;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// All members are static, so the class is used as a module; the static fields below carry state
/// between a capture's or a video's separate calls, and two exports running at once would share
/// them.
/// </summary>
public class BoardExportManager
{
    #region MAIL
    [DllImport("OSXBundle")] private static extern int _sendEmail(string address, string subject, string attachment);
    #endregion

    /// <summary>
    /// Receives the captured texture instead of having it written to disk; the capture code does
    /// not destroy the texture after the call, so the receiver owns it and must destroy it when
    /// done.
    /// </summary>
    public delegate void GenerateScreenShotTextureCallback(Texture2D texture);

    /// <summary>
    /// One video entry of a board, copied from a YoutubeVideoIDName by ConvertToYoutubeVideoArray
    /// and serialized inside Extra; the public field names become the JSON keys.
    /// </summary>
    [System.Serializable]
    public class YoutubeVideo
    {
        public string id;
        public string videoName;
        public string videoUrl;
        /// <summary>
        /// Copied as a plain int from the source entry's videoProvider, so the JSON carries the
        /// numeric value rather than a name.
        /// </summary>
        public int provider;
    }

    /// <summary>
    /// Session notes of one board, all kept as the free-text strings the board stores, serialized
    /// under the "extra" key of the per-board JSON written by the FTP export.
    /// </summary>
    [System.Serializable]
    public class Extra
    {
        public string players;
        public string area;
        public string intensity;
        public string duration;
        public string rest;
        public string repetitions;
        /// <summary>
        /// Set from ConvertToYoutubeVideoArray, which yields null rather than an empty array when
        /// the board has no videos.
        /// </summary>
        public BoardExportManager.YoutubeVideo[] youtubeVideos;
    }

    /// <summary>
    /// One group of selected taxonomy ids that share the same top-level ancestor; name is that
    /// ancestor's restBase, or its textId when restBase is empty.
    /// </summary>
    [System.Serializable]
    public class TaxonomyInfo
    {
        public string name;
        /// <summary>
        /// Holds the same list instance that GetTaxonomiesForBoard built while grouping; it is
        /// handed over by reference, not copied.
        /// </summary>
        public List<int> ids;
    }
    
    /// <summary>
    /// Per-board metadata written as S&lt;n&gt;.json for boards and A&lt;n&gt;.json for animations
    /// in the FTP export; static boards go through JsonUtility and animations through Newtonsoft,
    /// and both use these public field names as keys.
    /// </summary>
    [System.Serializable]
    public class BoardShortInfo
    {
        /// <summary>
        /// Stays null when the project's id is -1, and is otherwise that id turned into a string.
        /// </summary>
        public string velroTraHubId;
        public string velroTraBundle;
        public string name;
        public string notes;
        public string authorEmail;
        /// <summary>
        /// The board's raw active taxonomy indexes, sent next to the resolved taxonomies list so
        /// both forms reach the receiver.
        /// </summary>
        public int[] categories;
        /// <summary>
        /// Built by GetTaxonomiesForBoard; it is an empty list, not null, when no taxonomy
        /// resolves.
        /// </summary>
        public List<TaxonomyInfo> taxonomies;
        public Extra extra;
        public  List<string> texts;
        public string postTitle;
        public string postDate;
        public string postDateFormat;
        public string postType;
        /// <summary>
        /// The four corner fields are filled from the board as FC1 technical, FC2 psychological,
        /// FC3 physical and FC4 social; the same mapping is used in the repository post parts, so
        /// keep both in step when changing one.
        /// </summary>
        public string fourCornersTechnical;
        public string fourCornersPhysical;
        public string fourCornersPsychological;
        public string fourCornersSocial;
    }
    /// <summary>
    /// Resolves the board's active taxonomy indexes for the given provider, climbs each result to
    /// its root and groups the selected ids by that root's key. Example: ids 12 and 15 under a root
    /// whose restBase is "drills" and id 20 under a root with empty restBase and textId "age" give
    /// two entries, drills with [12, 15] and age with [20]. An empty list comes back when nothing
    /// resolves.
    /// </summary>
    public static List<TaxonomyInfo> GetTaxonomiesForBoard(Integration.API.IRepositoryProvider provider, BoardView bv )
    {
        List<TaxonomyInfo> res = new List<TaxonomyInfo>() ;
        
        // Keyed by root restBase or textId; each list starts with the id that first produced the
        // key and gains every later id under the same root.
        Dictionary<string, List<int>> taxonomyIdsByRestBase = new Dictionary<string, List<int>>();
        int[] taxMapping;
        // The out mapping is required by the converter's signature; only the returned list is used
        // here.
        List<Taxonomy> taxonomies = BoardManager.m_TaxonomyManager.ConvertTaxonomyIndexesToTaxonomyList(provider, bv.m_ActiveTaxonomyIndexes, out taxMapping);
        // A null result from the converter skips all grouping and returns the empty list.
        if (taxonomies != null)
        {
            foreach (var taxonomy in taxonomies)
            {
                //Work up to the top parent
                Taxonomy topParent = taxonomy.parent;
                // The climb starts from the selected taxonomy's parent, so each selected taxonomy
                // must have a non-null parent for this loop to run; a root-level selection has no
                // parent to start from.
                while (topParent.parent != null)
                {
                    topParent = topParent.parent;
                }

                //The hierarquy by restbase priority
                string hierarchyRestBase = !String.IsNullOrEmpty(topParent.restBase) ? topParent.restBase : topParent.textId;
                // A root with both restBase and textId empty has no key, so its selected ids are
                // left out of the result entirely.
                if (!string.IsNullOrEmpty(hierarchyRestBase))
                {
                    // A repeated id under the same root is appended again, so duplicates in the
                    // input stay duplicated in the output list.
                    if (taxonomyIdsByRestBase.ContainsKey(hierarchyRestBase))
                    {
                        taxonomyIdsByRestBase[hierarchyRestBase].Add(taxonomy.id);
                    }
                    else
                    {
                        List<int> ids = new List<int>();
                        ids.Add(taxonomy.id);
                        taxonomyIdsByRestBase.Add(hierarchyRestBase, ids);
                    }
                }
            }

            //It is required to use at least 1 taxonomy per category (rest base can't be empty/null)
            foreach (var taxonomyKey in taxonomyIdsByRestBase.Keys)
            {
                var taxonomyIds = taxonomyIdsByRestBase[taxonomyKey];
                if (taxonomyIds != null && taxonomyIds.Count > 0)
                {
                    // Each group turns into exactly one TaxonomyInfo whose name is the grouping
                    // key.
                    var taxInfo = new TaxonomyInfo() { ids = taxonomyIds, name = taxonomyKey };
                    res.Add(taxInfo);
                }
            }
        }
        return res;
    }


    /// <summary>
    /// Collects the text of every text object on the board, in list order, for the JSON "texts"
    /// field; a board without a text container yields an empty list rather than null.
    /// </summary>
    public static List<string> GetTextsFromBoard(BoardView board)
    {
        var texts = new List<string>();
        // Both the container and its list are checked, because either can be missing on a board
        // that never had text added.
        if (board.m_TextObjects != null && board.m_TextObjects.textList != null)
        {
            foreach (var text in board.m_TextObjects.textList)
            {
                texts.Add(text.GetText());
            }
        }
        return texts;
    }

    /// <summary>
    /// Maps each source video entry one to one into the serializable form, keeping order; two
    /// entries in give an array of length two. Null or zero-length input returns null, so callers
    /// serialize a missing value instead of an empty array.
    /// </summary>
    public static YoutubeVideo[] ConvertToYoutubeVideoArray(YoutubeVideoIDName[] originalVideos)
    {
        // The zero-length case is folded into the null return on purpose of the same check, so []
        // and null input behave alike.
        if (originalVideos != null && originalVideos.Length > 0)
        {
            int i = 0;
            YoutubeVideo[] ytVideos = new YoutubeVideo[originalVideos.Length];
            foreach (var video in originalVideos)
            {
                ytVideos[i] = new YoutubeVideo()
                {
                    id = video.id,
                    videoName = video.videoName,
                    videoUrl = video.videoUrl,
                    provider = video.videoProvider
                };
                i++;
            }
            return ytVideos;
        }
        return null;
    }

    /// <summary>
    /// Chooses what videoSuccess does after a recording: the camera value only logs an analytics
    /// event, the mail value also records the file path for later deletion, and any other value
    /// just hides the activity indicator.
    /// </summary>
    public enum ExportAnimDestEnum
    {
        None = -1,
        ExportAnimToCamera = 0,
        ExportAnimToMail = 1,
        ASSETS = 2,
    }
    /// <summary>
    /// Written by ExportAnim_StartVideo and read by videoSuccess when the recording ends, so it
    /// reflects the destination of the last started video.
    /// </summary>
    static ExportAnimDestEnum m_ExportAnimTo = ExportAnimDestEnum.ExportAnimToCamera;
    /// <summary>
    /// Guards RegisterAVWriterWindowsEvents so its handlers are attached to the writer events only
    /// once per run.
    /// </summary>
    static bool avWriterEventsRegistered = false;
    /// <summary>
    /// True only while a frame's bytes are being written to the pipe inside
    /// ExportAnim_AddCurrentFrame, and reset by StartVideo, Finish and the writer's append events.
    /// </summary>
    static bool m_VideoAppendLocked = false;
    static string m_PathPassed = null;
    /// <summary>
    /// Path of the last file handed to mail, camera roll or a mail video;
    /// EtceteraManager_mailComposerFinished deletes that file and clears the field.
    /// </summary>
    static string exportFilePath = null;
    public static string exportCaption = "";

    /// <summary>
    /// Target width-over-height ratio for GetBestSshotSize; the screen is cropped to this ratio, so
    /// 1.5 means three units wide for every two high.
    /// </summary>
    static float SSHOT_ASPECTRATIO = 1.5f;
    /// <summary>
    /// Factor applied to both sides in the path-based GenerateAndStoreScreenshot before encoding;
    /// at 1.0 ScaleTexture resamples to the same size.
    /// </summary>
    private static float RESIZE_SCALE = 1.0f;
    static bool USE_AV_WRITER_ANDROID = true;
    const bool USE_AV_WRITER_WIN = false;
    /// <summary>
    /// Decides per frame whether raw texture bytes or a JPEG are written, and is also passed to the
    /// FFmpegPipe constructor, so both sides always agree on the frame format.
    /// </summary>
    static public bool FFMPEG_PIPE_RAW = true;
    static public bool ANDROID_FFMPEG_USE_YUV = false;
    /// <summary>
    /// Starts at int.MaxValue and is only overwritten by a successful SDK level query, so a failed
    /// query leaves a value that makes AndroidSupportsFFMPEG return true.
    /// </summary>
    static int androidVersion = int.MaxValue;

    const float BOARDSSHOT_WORLD_SIZE = 650;
    const float BOARDSSHOT_PPU = 100;
	const float EXPORT_CAMERA_ORTHO_SIZE = 400f;

    static Action<string, object> androidImagePostSucceed;
    /// <summary>
    /// Scratch render target shared by the screenshot routines; each capture allocates it when
    /// null, then releases it and sets it back to null once the pixels are read.
    /// </summary>
    static RenderTexture m_RenderTexture = null;
    static FFmpegPipe ffpmpegPipe;
    static FFmpegPipeAndroid ffmpegPipeAndroid;
    /// <summary>
    /// Render target for the video being recorded, created with 4x antialiasing by
    /// ExportAnim_StartVideo and destroyed by the finish method, so its size is fixed for one
    /// recording.
    /// </summary>
    static RenderTexture m_VideoRenderTexture = null;
    /// <summary>
    /// CPU-side texture the video frames are read back into; its size comes from the StartVideo
    /// call, so every frame must use that same width and height.
    /// </summary>
    public static Texture2D m_TexSshot = null;
    /// <summary>
    /// Camera recording the video; its target is redirected at start and restored to the screen at
    /// finish.
    /// </summary>
    static Camera m_VideoCamera = null;
    /// <summary>
    /// Output file of the current recording; videoSuccess copies it to exportFilePath for the mail
    /// destination.
    /// </summary>
    static string m_CurrentVideoPath;
    static bool m_AndroidUseSemiPlanar;
    /// <summary>
    /// Clear flags and culling mask of the main camera, saved at video start and written back at
    /// video finish.
    /// </summary>
    static CameraClearFlags flags;
    static int previousMask;
    /// <summary>
    /// JPEG bytes of the last screenshot stored by the name-based GenerateAndStoreScreenshot; they
    /// stay in memory until the next such capture replaces them.
    /// </summary>
    static byte[] exportFileData;
    /// <summary>
    /// Set from the StartVideo argument; when true each frame also renders the player names camera
    /// into the video target.
    /// </summary>
    static bool isPlayerNamesActive;
    /// <summary>
    /// Looked up by name the first time a video starts and cached for later recordings.
    /// </summary>
    static Camera playerNamesCamera;
    
    #region SCREENSHOT

    /// <summary>
    /// Single-camera form that wraps the camera in a list and uses the multi-camera capture.
    /// </summary>
    static Texture2D GenerateScreenshot(Camera exportCamera, bool useScreenSize)
    {
        return GenerateScreenshot(new List<Camera>() { exportCamera }, useScreenSize);
    }

    /// <summary>
    /// Captures at the size GetBestSshotSize picks, rendering every camera in list order into one
    /// shared target, so later cameras draw over earlier ones according to their own clear flags.
    /// The pixels are copied into a new RGB24 texture that the caller owns and must destroy.
    /// </summary>
    static Texture2D GenerateScreenshot(List<Camera> exportCameras, bool useScreenSize)
    {
        UnityEngine.Vector2 sizeToGenerate = GetBestSshotSize(useScreenSize);
        int width = (int)sizeToGenerate.x;
        int height = (int)sizeToGenerate.y;
        // Normally null here, because every capture routine in this class releases the scratch
        // target and clears the field when it finishes.
        if (m_RenderTexture == null)
        {
            m_RenderTexture = new RenderTexture(width, height, 24);
            m_RenderTexture.isPowerOfTwo = false;
            m_RenderTexture.antiAliasing = QualityDefines.GetAntiAlias();
        }
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        m_RenderTexture.useMipMap = false;
        // ReadPixels reads from the active render target, so the scratch target must be active
        // before the copy below.
        RenderTexture.active = m_RenderTexture;
        for (int i = 0; i < exportCameras.Count; ++i)
        {
            // Each camera is pointed at the scratch target only for its own Render call.
            exportCameras[i].targetTexture = m_RenderTexture;
            exportCameras[i].Render();
            // Clearing the target sends the camera back to the screen; leaving it set would keep
            // it drawing into a target that is released a few steps later.
            exportCameras[i].targetTexture = null;
        }
        // Copies the whole active target into the texture at its origin; Apply then uploads the
        // pixels so the texture is usable on the GPU.
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        RenderTexture.active = null;
        // Release frees the GPU memory, and clearing the field makes the next capture allocate a
        // target at its own size.
        m_RenderTexture.Release();
        m_RenderTexture = null;
        // The high-resolution sampling settings apply to later display of the texture, not to the
        // copy just made.
        tex.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
        tex.filterMode = QualityDefines.defaultHiResFilterMode;
        return tex;
    }

    /// <summary>
    /// Forces the camera's viewport to the full 0..1 rectangle so it fills the whole texture; the
    /// change stays on the caller's camera after the capture.
    /// </summary>
    public static Texture2D GenerateScreenshotOfSpecificSize(Camera exportCamera, int width, int height, bool disableAntialias = false)
    {
        List<Camera> exportCameras = new List<Camera>();
        // Without this a camera set to a partial viewport would leave the rest of the texture
        // unrendered.
        exportCamera.rect = new Rect(0, 0, 1, 1);
        exportCameras.Add(exportCamera);
        return GenerateScreenshotOfSpecificSize(exportCameras, width, height, disableAntialias);
    }

    /// <summary>
    /// Renders a 360 image: each camera draws all six faces into one cubemap, which is converted
    /// into an equirectangular texture twice as wide as it is high. The returned RGB24 texture uses
    /// point filtering and belongs to the caller.
    /// </summary>
    public static Texture2D GenerateScreenshot360(List<Camera> exportCamera)
    {
        // Face size doubles with each quality step: a GetImg360Size of 0 gives 2048, and 1 gives
        // 4096, which makes a 4096 by 2048 output.
        int cubemapSize = (int)Mathf.Pow(2, QualityDefines.GetImg360Size()) * 2048;
        int size = cubemapSize;
        Texture2D[] tex = new Texture2D[2];

        RenderTextureFormat format = RenderTextureFormat.Default;
        RenderTexture rt = new RenderTexture(cubemapSize, cubemapSize, 16, format);
        // Half the height of the cubemap because the equirectangular layout covers 360 degrees
        // across and 180 degrees down.
        RenderTexture rtequi = new RenderTexture(cubemapSize, cubemapSize / 2, 16, format);
        rt.isPowerOfTwo = true;
        rt.dimension = UnityEngine.Rendering.TextureDimension.Cube;
        rtequi.isPowerOfTwo = true;
        rt.antiAliasing = 1;
        rtequi.antiAliasing = 1;
        rtequi.useMipMap = false;
        rt.useMipMap = false;
        LogUtils.Log("Format: " + format + " - " + rt.width + " x " + rt.height + " - " + rt.depth + " - " + rt.antiAliasing, false);
        RenderTexture.active = null;
        for (int i = 0; i < exportCamera.Count; ++i)
        {
            // The mask 63 has all six low bits set, one per cube face, so every face is rendered;
            // each further camera draws over the same faces.
            exportCamera[i].RenderToCubemap(rt, 63, Camera.MonoOrStereoscopicEye.Mono);
        }
        // The conversion needs the source to be a cube render texture, which is why its dimension
        // is set to Cube above.
        rt.ConvertToEquirect(rtequi, Camera.MonoOrStereoscopicEye.Mono);
        rt.Release();
        // Matches the equirectangular target exactly so the readback covers all of it.
        Texture2D tex2 = new Texture2D(cubemapSize, size / 2, TextureFormat.RGB24, false);
        tex2.anisoLevel = 0;
        tex2.filterMode = FilterMode.Point;
        // The equirectangular target must be active for ReadPixels to read from it.
        RenderTexture.active = rtequi;
        tex2.ReadPixels(new Rect(0, 0, cubemapSize, (size / 2)), 0, 0);
        tex2.Apply();
        RenderTexture.active = null;
        rtequi.Release();
        return tex2;
    }

    /// <summary>
    /// Captures at an exact caller-given size, always allocating a fresh target for it. With
    /// disableAntialias the target uses one sample and point filtering and the result keeps its
    /// default filter mode; otherwise quality antialiasing and the high-resolution filter are
    /// applied.
    /// </summary>
    public static Texture2D GenerateScreenshotOfSpecificSize(List<Camera> exportCamera, int width, int height, bool disableAntialias = false)
    {
        m_RenderTexture = null;
        // Allocated at exactly width by height, so the size never depends on the screen.
        m_RenderTexture = new RenderTexture(width, height, 24);
        m_RenderTexture.isPowerOfTwo = false;
        // Document pages are captured with antialiasing turned off, while board images keep the
        // quality setting.
        if (!disableAntialias)
        {
            m_RenderTexture.antiAliasing = QualityDefines.GetAntiAlias();
        }
        else
        {
            m_RenderTexture.antiAliasing = 1;
            m_RenderTexture.filterMode = FilterMode.Point;
        }
        m_RenderTexture.useMipMap = false;
        RenderTexture.active = m_RenderTexture;

        for (int i = 0; i < exportCamera.Count; ++i)
        {
            exportCamera[i].targetTexture = m_RenderTexture;
            exportCamera[i].Render();
            exportCamera[i].targetTexture = null;
        }

        // Created after rendering but before RenderTexture.active is cleared, so the read below
        // still takes its pixels from the scratch target.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        RenderTexture.active = null;
        m_RenderTexture.Release();
        m_RenderTexture = null;
        tex.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
        // With antialiasing disabled the texture keeps its default filter mode as well.
        if (!disableAntialias)
        {
            tex.filterMode = QualityDefines.defaultHiResFilterMode;
        }
        return tex;
    }
    #endregion

    #region SAVE_TEXTURE
    /// <summary>
    /// Writes a texture as a PDF page by sending it through the shared store routine with the .pdf
    /// extension; appendPDF and appendOnly pass through unchanged.
    /// </summary>
    private static void StoreDocumentPDF(Texture2D screenshot, string a_FullPathWithoutExt, pdfDocument appendPDF = null, bool appendOnly = false)
    {
        StoreTextureIntoFile(screenshot, a_FullPathWithoutExt, ".pdf", appendPDF, appendOnly);
    }

    private static void StoreScreenshot(Texture2D screenshot, string a_FullPathWithoutExt)
    {
        StoreTextureIntoFile(screenshot, a_FullPathWithoutExt, ".jpg");
    }

    /// <summary>
    /// Encodes the texture as JPEG at the quality setting first, then either builds a PDF around
    /// those bytes or writes them straight to disk. The texture is not destroyed here, so the
    /// caller keeps ownership.
    /// </summary>
    private static void StoreTextureIntoFile(Texture2D screenshot, string a_FullPathWithoutExt, string a_Extension, pdfDocument appendPDF = null, bool appendOnly = false)
    {
        // The same JPEG quality setting is used for the image files and for the bytes embedded in
        // a PDF.
        int quality = QualityDefines.GetJPEGQuality();
        byte[] bytes = screenshot.EncodeToJPG(quality);

        string a_FullPath = null;
        string extension = a_Extension;
        // With appendOnly the path stays null and is still handed to the PDF generator together
        // with the appendOnly flag.
        if(!appendOnly){
            string tmp = a_FullPathWithoutExt;
            // The extension is added only when the path does not already end with it, compared
            // case-insensitively: "Docs/Plan" becomes "Docs/Plan.pdf", while "Plan.PDF" is kept as
            // given.
            if (!a_FullPathWithoutExt.EndsWith(a_Extension, StringComparison.InvariantCultureIgnoreCase))
            {
                a_FullPath = tmp + extension;
            }else{
                a_FullPath = tmp;
            }
        }
        // The extension decides the format; only ".pdf" leads to the PDF generator, and any other
        // extension writes the raw JPEG bytes.
        if (extension.Equals(".pdf", StringComparison.InvariantCultureIgnoreCase))
        {
            PDFGenerator pdf = new PDFGenerator();
            pdf.createPDFFromTexture(bytes, screenshot.width, screenshot.height, a_FullPath, "", appendPDF, appendOnly);
        }
        else
        {
            // File.Create truncates an existing file, so an earlier export with the same name is
            // overwritten.
            FileStream fs = File.Create(a_FullPath);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
        }
    }

    /// <summary>
    /// Encodes the texture to JPEG, destroys it at once and writes the bytes to path plus ".jpg",
    /// returning the full path. The extension is always appended, so "out/shot" gives
    /// "out/shot.jpg" and "out/shot.jpg" gives "out/shot.jpg.jpg".
    /// </summary>
    public static string StoreTexture(Texture2D texture, string path)
    {
        int quality = QualityDefines.GetJPEGQuality();
        byte[] bytes = texture.EncodeToJPG(quality);

        string extension = ".jpg";
        // The texture is destroyed right after encoding, so the caller must not use it once this
        // call returns.
        UnityEngine.Object.DestroyImmediate(texture);
        string exportPath = path;
        // Concatenation with the empty string turns a null path into "" before the extension is
        // added.
        string fullPath = "" + exportPath + extension;
        // An existing file at this path is truncated and overwritten.
        FileStream fs = File.Create(fullPath);
        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();
        return fullPath;
    }

    /// <summary>
    /// Finds the first free name in the export folder and returns it with the folder but without
    /// the extension; the extension is passed without a dot because the check adds one. If
    /// "Board.jpg" and "Board (1).jpg" exist, the result is the export path plus "Board (2)".
    /// </summary>
    public static string GetFilenameWithtoutExtForExportOnDefaultFolder(string a_NameWithoutExt, string extension)
    {
        bool l_Again = false;
        string l_Ret = a_NameWithoutExt;
        int l_Index = 0;
        // Every candidate, including the first, is checked inside this single folder.
        var appSandbox = FileManagerSettings.GetApplicationExportPath();
        while (!l_Again)
        {
            // l_Again becomes true once a candidate name has no file, which ends the loop.
            if (!File.Exists(appSandbox + l_Ret + "." + extension))
            {
                l_Again = true;
            }
            else
            {
                // The suffix is always built from the original name, so numbers are replaced
                // rather than stacked: "Board (2)", not "Board (1) (2)".
                l_Ret = a_NameWithoutExt + " (" + (++l_Index) + ")";
            }
        }
        // No file is created here, so another writer could take the name before the caller uses
        // it.
        return appSandbox + l_Ret;
    }

    /// <summary>
    /// Encodes and destroys the screenshot, then picks the first free name in the gallery or the
    /// export folder, numbering clashes as " (1)", " (2)" with a space, and reports the chosen path
    /// through the out argument. With meta360 the bytes of a loaded resource are spliced into the
    /// JPEG before it is written.
    /// </summary>
    private static void StoreScreenshot(Texture2D screenshot, string a_NameWithoutExt, out string a_FullPath, bool a_SaveToGallery, bool meta360 = false)
    {
        int quality = QualityDefines.GetJPEGQuality();
        byte[] bytes = screenshot.EncodeToJPG(quality);

        // The texture is destroyed as soon as it is encoded, so the caller loses it even if
        // writing the file fails later.
        UnityEngine.Object.DestroyImmediate(screenshot);
        string extension = ".jpg";
        bool l_Again = false;
        string l_NameWithoutExt = a_NameWithoutExt;
        int l_Index = 0;
        string l_FullPath = null;
        while (!l_Again)
        {
            // The gallery flag only chooses which folder is searched; the name and the ".jpg"
            // extension are the same in both cases.
            if (!File.Exists(a_SaveToGallery ? FileManagerSettings.GetApplicationExportGallery() + l_NameWithoutExt + extension : FileManagerSettings.GetApplicationExportPath() + l_NameWithoutExt + ".jpg"))
            {
                l_Again = true;
            }
            else
            {
                // Same numbering as GetFilenameWithtoutExtForExportOnDefaultFolder, with a space
                // before the bracket.
                l_NameWithoutExt = a_NameWithoutExt + " (" + (++l_Index) + ")";
            }
        }

        if (a_SaveToGallery)
        {
            l_FullPath = FileManagerSettings.GetApplicationExportGallery() + l_NameWithoutExt + extension;
        }
        else
        {
            l_FullPath = FileManagerSettings.GetApplicationExportPath() + l_NameWithoutExt + extension;
        }


        Debug.Log(l_FullPath);

        a_FullPath = l_FullPath;


        // The 360 path writes the file in three parts instead of the plain single write below.
        if (meta360)
        {
            TextAsset itemsCampoBytes = (TextAsset)Resources.Load("Bytes/headerPano");
            FileStream fs = File.Create(a_FullPath);
            // The first two bytes of any JPEG are its start-of-image marker, so writing them first
            // keeps the file a valid JPEG.
            fs.Write(bytes, 0, 2);
            // The resource's bytes are inserted whole, directly after that marker and before the
            // encoder's own data.
            fs.Write(itemsCampoBytes.bytes, 0, itemsCampoBytes.bytes.Length);
            // The rest of the encoded image follows unchanged, so the file is the original JPEG
            // with the resource bytes placed after its first two bytes.
            fs.Write(bytes, 2, bytes.Length - 2);
            fs.Close();
        }
        else
        {
            // Plain case: the encoded bytes are written as they are.
            FileStream fs = File.Create(a_FullPath);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
        }
    }

    /// <summary>
    /// Encodes and destroys the screenshot, then writes it to a_FullPath plus ".jpg"; File.Create
    /// overwrites any file already at that path.
    /// </summary>
    private static void StoreScreenshot(Texture2D screenshot, string a_NameWithoutExt, string a_FullPath, bool a_SaveToGallery)
    {
        int quality = QualityDefines.GetJPEGQuality();
        byte[] bytes = screenshot.EncodeToJPG(quality);
        UnityEngine.Object.DestroyImmediate(screenshot);

        bool l_Again = false;
        string l_NameWithoutExt = a_NameWithoutExt;
        int l_Index = 0;
        while (!l_Again)
        {
            if (!File.Exists(a_SaveToGallery ? FileManagerSettings.GetApplicationExportGallery() + l_NameWithoutExt + ".jpg" : FileManagerSettings.GetApplicationExportPath() + l_NameWithoutExt + ".jpg"))
            {
                l_Again = true;
            }
            else
            {
                l_NameWithoutExt = a_NameWithoutExt + "(" + (++l_Index) + ")";
            }
        }
        // The file name comes from the caller's full path with the extension added, so "out/Board"
        // is written as "out/Board.jpg".
        a_FullPath = a_FullPath + ".jpg";

        // Any existing file at this path is truncated.
        FileStream fs = File.Create(a_FullPath);
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
    }

        /// <summary>
        /// Renders the cameras at GetBestSshotSize, keeps the JPEG bytes in exportFileData, writes
        /// them under the first free name, numbered "(1)", "(2)" without a space, and returns that
        /// name without an extension while the out argument gets the full path. If "Drill.jpg"
        /// exists, the name returned is "Drill(1)".
        /// </summary>
        private static string GenerateAndStoreScreenshot(string a_NameWithoutExt, out string a_FullPath, bool a_SaveToGallery, List<Camera> l_ThumCameras, bool useScreenSize)
    {
        a_SaveToGallery = false;
        UnityEngine.Vector2 sizeToGenerate = GetBestSshotSize(useScreenSize);
        int width = (int)sizeToGenerate.x;
        int height = (int)sizeToGenerate.y;
        if (m_RenderTexture == null)
        {
            m_RenderTexture = new RenderTexture(width, height, 24);
            m_RenderTexture.isPowerOfTwo = false;
            // Antialiasing is set to one sample when more than one camera is drawn into the
            // target, and to the quality setting for a single camera.
            if (l_ThumCameras.Count() > 1)
            {
                m_RenderTexture.antiAliasing = 1;
            }
            else
            {
                m_RenderTexture.antiAliasing = QualityDefines.GetAntiAlias();
            }
        }
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        m_RenderTexture.useMipMap = false;
        RenderTexture.active = m_RenderTexture;
        foreach (Camera l_IRCamera in l_ThumCameras)
        {
            l_IRCamera.targetTexture = m_RenderTexture;
            l_IRCamera.Render();
            l_IRCamera.targetTexture = null;
        }
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        RenderTexture.active = null;
        m_RenderTexture.Release();
        m_RenderTexture = null;
        // The scratch target and texture are freed before the JPEG is written, and assets nothing
        // refers to any more are unloaded to lower peak memory.
        Resources.UnloadUnusedAssets();

        // The bytes stay in the static field after the file is written, until the next capture
        // through this method replaces them.
        exportFileData = tex.EncodeToJPG(QualityDefines.GetJPEGQuality());
        UnityEngine.Object.DestroyImmediate(tex);
        tex = null;
        Resources.UnloadUnusedAssets();
        bool l_Again = false;
        string l_NameWithoutExt = a_NameWithoutExt;
        int l_Index = 0;
        while (!l_Again)
        {
            // The extension is fixed to ".jpg" in both folders.
            if (!File.Exists(a_SaveToGallery ? FileManagerSettings.GetApplicationExportGallery() + l_NameWithoutExt + ".jpg" : FileManagerSettings.GetApplicationExportPath() + l_NameWithoutExt + ".jpg"))
            {
                l_Again = true;
            }
            else
            {
                // Numbering uses the original name each time, so the suffix is replaced rather
                // than appended.
                l_NameWithoutExt = a_NameWithoutExt + "(" + (++l_Index) + ")";
            }
        }
        if (a_SaveToGallery)
        {
            a_FullPath = FileManagerSettings.GetApplicationExportGallery() + l_NameWithoutExt + ".jpg";
        }
        else
        {
            a_FullPath = FileManagerSettings.GetApplicationExportPath() + l_NameWithoutExt + ".jpg";
        }

        FileStream fs = File.Create(a_FullPath);
        fs.Write(exportFileData, 0, exportFileData.Length);
        fs.Close();
        // Callers use this bare name as the attachment file name.
        return l_NameWithoutExt;
    }

    /// <summary>
    /// Renders the cameras at GetBestSshotSize, resamples the image by RESIZE_SCALE on the CPU,
    /// writes it as JPEG to the exact path given and returns that path; an existing file is
    /// overwritten.
    /// </summary>
    private static string GenerateAndStoreScreenshot(string a_FullPath, List<Camera> l_ThumCameras, bool useScreenSize)
    {
        UnityEngine.Vector2 sizeToGenerate = GetBestSshotSize(useScreenSize);
        int width = (int)sizeToGenerate.x;
        int height = (int)sizeToGenerate.y;
        if (m_RenderTexture == null)
        {
            m_RenderTexture = new RenderTexture(width, height, 24);
            m_RenderTexture.isPowerOfTwo = false;
            m_RenderTexture.antiAliasing = QualityDefines.GetAntiAlias();
        }
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        m_RenderTexture.useMipMap = false;
        RenderTexture.active = m_RenderTexture;
        foreach (Camera l_IRCamera in l_ThumCameras)
        {
            l_IRCamera.targetTexture = m_RenderTexture;
            l_IRCamera.Render();
            l_IRCamera.targetTexture = null;
        }
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        RenderTexture.active = null;
        // ScaleTexture creates a second texture; with RESIZE_SCALE at 1.0 and a 1620 by 1080
        // capture the copy is also 1620 by 1080.
        Texture2D texScaled = ScaleTexture(tex, (int)(width * RESIZE_SCALE), (int)(height * RESIZE_SCALE));
        var bytes = texScaled.EncodeToJPG(QualityDefines.GetJPEGQuality());

        // The exact caller path is used, with no extension added and no numbering.
        FileStream fs = File.Create(a_FullPath);
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();

        UnityEngine.Object.DestroyImmediate(tex);
        UnityEngine.Object.DestroyImmediate(texScaled);

        tex = null;
        Resources.UnloadUnusedAssets();

        // Here the scratch target is released only after the file is written, unlike the other
        // captures.
        m_RenderTexture.Release();
        m_RenderTexture = null;

        return a_FullPath;
    }
    #endregion

    #region Vídeo

    /// <summary>
    /// Lets frame producers check whether a frame is still being written to the pipe before they
    /// append the next one.
    /// </summary>
    public static bool ExportAnim_AppendFrameLocked()
    {
        return m_VideoAppendLocked;
    }

    /// <summary>
    /// Same as the full form with a last-frame time of 0.
    /// </summary>
    public static bool ExportAnim_AddCurrentFrame(long a_TimeInMs, int a_VideoWidth, int a_VideoHeight, int currentFrame = -1) { 

        return ExportAnim_AddCurrentFrame(a_TimeInMs,0, a_VideoWidth, a_VideoHeight, currentFrame);
    }
    
    /// <summary>
    /// Appends one frame to the video started by ExportAnim_StartVideo: the recording camera, then
    /// the optional player names camera, then the overview UI and overview cameras all draw into
    /// the video target, and the result is read back and written to the FFmpeg pipe. Returns the
    /// pipe's Write result; a_VideoWidth and a_VideoHeight must match the values given at start,
    /// because the readback texture was sized then.
    /// </summary>
    public static bool ExportAnim_AddCurrentFrame(long a_TimeInMs, long a_lastFrameTimeForWinAppend, int a_VideoWidth, int a_VideoHeight, int currentFrame = -1)
    {
        bool l_Ret = true;
        // The video target must be active so that ReadPixels below reads the frame from it.
        RenderTexture.active = m_VideoRenderTexture;
        // This camera's target was set to the video render texture by StartVideo, so it draws
        // straight into the frame.
        m_VideoCamera.Render();
        // The names camera draws after the main camera, so the names sit on top of the board.
        if (isPlayerNamesActive)
        {
            playerNamesCamera.Render();
        }

        // The overview cameras are only redirected at start if the overview was enabled then, so
        // enabling it between start and a frame makes them render elsewhere.
        if (UIMaster.Instance.threeDUI.isOverviewEnabled)
        {
            UIMaster.Instance.threeDUI.uiCamera.Render();
            UIMaster.Instance.threeDUI.overviewCamera.Render();
        }
        // Reads the frame into the CPU-side texture; GetRawTextureData and EncodeToJPG below use
        // those CPU pixels.
        m_TexSshot.ReadPixels(new Rect(0, 0, a_VideoWidth, a_VideoHeight), 0, 0);
        // Blitting to a null target copies the finished frame onto the screen.
        Graphics.Blit(RenderTexture.active, null);
        // Raised only around the pipe write, so ExportAnim_AppendFrameLocked reports true while
        // the bytes are being handed over.
        m_VideoAppendLocked = true;
        // Must agree with the raw flag the pipe was created with in ExportAnim_StartVideo, which
        // it does because both read the same static field.
        if (FFMPEG_PIPE_RAW)
        {
            l_Ret = ffpmpegPipe.Write(m_TexSshot.GetRawTextureData());
        }
        else
        {
            l_Ret = ffpmpegPipe.Write(m_TexSshot.EncodeToJPG(QualityDefines.GetJPEGQuality()));
        }

        m_VideoAppendLocked = false;
        // A false result means the pipe refused the frame; the lock is cleared in both cases.
        return l_Ret;
    }

    /// <summary>
    /// Prepares a recording: decides the output path, deletes any file already there, opens an
    /// H.264 FFmpeg pipe at the export frame rate, creates the video target and readback texture if
    /// missing, and points the recording, names and overview cameras at that target. It also saves
    /// the main camera's clear flags and culling mask for the finish method to restore.
    /// </summary>
    public static void ExportAnim_StartVideo( int a_VideoWidth, int a_VideoHeight, string path, string a_NameWithoutExt, ExportAnimDestEnum a_Dest, Camera recordCamera, bool activatePlayerNames = false)
    {
        bool l_Again = false;
        string l_NameWithoutExt = a_NameWithoutExt;
        int l_Index = 0;
        m_PathPassed = path;
        m_ExportAnimTo = a_Dest;
        m_VideoAppendLocked = false;
        isPlayerNamesActive = activatePlayerNames;
        // Found by name once and cached; the object must exist and be active in the scene, because
        // GameObject.Find skips inactive objects.
        if (playerNamesCamera == null)
        {
            // Looked up with GetComponent, so the found object must carry a Camera.
            playerNamesCamera = GameObject.Find("PlayerNamesCamera").GetComponent<Camera>();
        }
        // The 3D overview is only prepared when the view is not 2D and the overview is already
        // enabled.
        if(!MainButtons.is2DView && UIMaster.Instance.threeDUI.isOverviewEnabled) {
        	UIMaster.Instance.threeDUI.PrepareForVideo(a_VideoWidth, a_VideoHeight);
        }
			
        // A caller path is used exactly as given, with no extension or numbering.
        if (path != null)
        {
            m_CurrentVideoPath = path;
        }
        else
        {
            // Without a path the name goes into the export folder with no extension; "Clip"
            // becomes Clip, then Clip(1) if that exists.
            m_CurrentVideoPath = FileManagerSettings.GetApplicationExportPath() + l_NameWithoutExt;
            while (!l_Again)
            {
                if (!File.Exists(m_CurrentVideoPath))
                {
                    l_Again = true;
                }
                else
                {
                    // The suffix is built from the original name each time, so numbers do not
                    // stack.
                    l_NameWithoutExt = a_NameWithoutExt + "(" + (++l_Index) + ")";
                    m_CurrentVideoPath = FileManagerSettings.GetApplicationExportPath() + l_NameWithoutExt;
                }
            }
        }
        // Only a caller-supplied path can already exist here, since the generated path was chosen
        // because no file existed.
        if(File.Exists(m_CurrentVideoPath)){
            File.Delete(m_CurrentVideoPath);
        }


        // The frame rate comes from AnimatedBoardManager at start, so changing it during a
        // recording has no effect on this file.
        ffpmpegPipe = new FFmpegPipe(m_CurrentVideoPath, a_VideoWidth, a_VideoHeight, AnimatedBoardManager.m_PLayExportFPS, FFmpegPipe.Codec.H264, FFMPEG_PIPE_RAW);

        // Created only when missing, so the size of the first recording is kept until the finish
        // method destroys the target.
        if (m_VideoRenderTexture == null)
        {
            m_VideoRenderTexture = new RenderTexture(a_VideoWidth, a_VideoHeight, 24);
            m_VideoRenderTexture.name = "ExportRenderTexture";
            m_VideoRenderTexture.isPowerOfTwo = false;
            m_VideoRenderTexture.useMipMap = false;
            m_VideoRenderTexture.antiAliasing = 4;
        }
        // The readback texture follows the same rule and must have the same size as the target for
        // ReadPixels to cover the whole frame.
        if (m_TexSshot == null)
        {
            m_TexSshot = new Texture2D(a_VideoWidth, a_VideoHeight, TextureFormat.RGB24, false);
        }
        m_VideoCamera = recordCamera;
        // From here the recording camera renders into the video target until the finish method
        // resets it.
        m_VideoCamera.targetTexture = m_VideoRenderTexture;
        if (isPlayerNamesActive)
        {
            playerNamesCamera.targetTexture = m_VideoRenderTexture;
        }
        
        // The overview cameras are redirected only when the overview is enabled at this moment.
        if (UIMaster.Instance.threeDUI.isOverviewEnabled)
        {
            UIMaster.Instance.threeDUI.overviewCamera.targetTexture = m_VideoRenderTexture;
            UIMaster.Instance.threeDUI.uiCamera.targetTexture = m_VideoRenderTexture;
        }

		// Only saved here; the finish method writes both values back onto the main camera.
		previousMask = BoardManager.m_CameraNavigation.m_MainCamera.cullingMask;
		flags = BoardManager.m_CameraNavigation.m_MainCamera.clearFlags;
        m_VideoCamera.enabled = true;
        // The names camera is enabled whether or not names are active; it only draws into the
        // video target when names are on.
        playerNamesCamera.enabled = true;
    }

    /// <summary>
    /// Ends the recording: starts the video success dialog coroutine, closes the pipe and calls
    /// videoSuccess or videoFailed from the pipe's success flag, then returns every redirected
    /// camera to the screen, destroys the video target and readback texture, restores the main
    /// camera and resets the overview.
    /// </summary>
    public static void ExportAnim_FinishVideoAndMoveToCameraRoll(long a_TotalTimeInMs, bool enableCamera = false, int totalFrames = -1)
    {
        LogUtils.Log("Finished video, total time: " + a_TotalTimeInMs, false);

        // The coroutine starts here but its dialog opens only after the end of the frame.
        moveVideoToAlbumSuccess();
        // The pipe is closed before its success flag is read below.
        long pathExists = ffpmpegPipe.Close();
        // The branch taken depends only on the pipe's own success flag.
        if (ffpmpegPipe.success)
        {
            videoSuccess();
        }
        else
        {
            videoFailed();
        }
        // Cleared in case the last append left it set.
        m_VideoAppendLocked = false;
        // Without this the camera would keep rendering into the render texture that is destroyed
        // below.
        m_VideoCamera.targetTexture = null;
        playerNamesCamera.targetTexture = null;
        if(UIMaster.Instance.threeDUI.isOverviewEnabled) {
			UIMaster.Instance.threeDUI.overviewCamera.targetTexture = null;
			UIMaster.Instance.threeDUI.uiCamera.targetTexture = null;
        }
        // The recording camera stays on only when the caller asks for it.
        m_VideoCamera.enabled = enableCamera;

        RenderTexture.active = null;
        // Destroyed and cleared so the next StartVideo creates a texture and target at its own
        // size.
        UnityEngine.Object.DestroyImmediate(m_TexSshot);
        m_TexSshot = null;
        UnityEngine.Object.DestroyImmediate(m_VideoRenderTexture);
        m_VideoRenderTexture = null;
		// Writes back the values saved by ExportAnim_StartVideo.
		BoardManager.m_CameraNavigation.m_MainCamera.clearFlags = flags;
        BoardManager.m_CameraNavigation.m_MainCamera.cullingMask = previousMask;

		Resources.UnloadUnusedAssets();

		// The overview is reset only if it is enabled at finish time.
		if(UIMaster.Instance.threeDUI.isOverviewEnabled) {
			UIMaster.Instance.threeDUI.ResetOverview();
		}
    }

	/// <summary>
	/// Handler for both the append-success and append-failure writer events; either way the next
	/// frame may be appended.
	/// </summary>
	static void videoAppendFinished()
	{
		m_VideoAppendLocked = false;
	}

	/// <summary>
	/// Runs when a recording succeeds and acts on the destination saved at start: the camera value
	/// only logs, the mail value also keeps the video path in exportFilePath so the mail-finished
	/// handler can delete it, and any other value hides the activity indicator.
	/// </summary>
	static void videoSuccess()
	{
		// The camera branch leaves the activity indicator untouched.
		if (m_ExportAnimTo == ExportAnimDestEnum.ExportAnimToCamera)
		{
			GoogleAnalyticsHelper.LogEvent("ExportAnimationToCamera");
		}
		else if (m_ExportAnimTo == ExportAnimDestEnum.ExportAnimToMail)
		{
            // Stored so EtceteraManager_mailComposerFinished can delete the video once mailing
            // ends.
            exportFilePath = m_CurrentVideoPath;
            BoardManager.ShowActivity(false);
            GoogleAnalyticsHelper.LogEvent("ExportAnimationToMail");
		}
		else
		{
            BoardManager.ShowActivity(false);
		}
    }

	/// <summary>
	/// Builds a file-name-friendly form of a board name: diacritics are removed by decomposing and
	/// dropping non-spacing marks, the string is recomposed, and every run of whitespace becomes
	/// one underscore. Example: "Saída  Rápida" becomes "Saida_Rapida". A null name throws, so
	/// callers check for null first.
	/// </summary>
	public static string BestNameForFile(string boardname)
    {
        // Form D splits letters such as "á" into a base letter and a separate combining mark.
        var normalizedString = boardname.Normalize(NormalizationForm.FormD);
        var stringBuilder = new StringBuilder();

        // Only the combining marks are removed, so the base letters stay in place.
        foreach (var c in normalizedString)
        {
            if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) !=
                System.Globalization.UnicodeCategory.NonSpacingMark)
                stringBuilder.Append(c);
        }
        // Form C recombines whatever composed characters remain.
        string returnString = stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        // "\s+" matches tabs and newlines too, and a run of them becomes a single underscore.
        returnString = Regex.Replace(returnString, @"\s+", "_");
        // The text is re-encoded through the platform's default encoding and decoded back as
        // UTF-8, so the outcome depends on that default encoding.
        byte[] bytes = Encoding.Default.GetBytes(returnString);
        returnString = Encoding.UTF8.GetString(bytes);
        return returnString;
    }
    

    /// <summary>
    /// Hides the activity indicator and shows the video failure dialog straight away, without
    /// waiting for the end of the frame.
    /// </summary>
    static void videoFailed()
	{
        BoardManager.ShowActivity(false);
        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.VIDEO_FAILED_TEXT, null);
	}

	#endregion

	#region DOCUMENTO

	/// <summary>
	/// Starts the one-page-per-board PDF export on Main's coroutine runner.
	/// </summary>
	public static void ExportBoardsDocumentOnePerPage(string documentName, int[] staticBoards, int[] animatedBoards, string path = null, bool asPdf = false)
	{
		Main.Instance.StartCoroutine (InternalExportBoardsDocumentOnePerPage (documentName, staticBoards, animatedBoards, path));
	}

	/// <summary>
	/// Builds a single PDF with one page per board: each static board and then each animated board
	/// is selected, the page is added to the shared document with a "current/total" page label, and
	/// the document is written to path once at the end. With two static boards and one animation
	/// the labels read 1/3, 2/3 and 3/3.
	/// </summary>
	private static IEnumerator InternalExportBoardsDocumentOnePerPage(string documentName, int[] staticBoards, int[] animatedBoards, string path = null)
	{
        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING);
        var currentBoardView = BoardManager.m_CurrentBoardView;

        // Every page is added to this one in-memory document, and nothing is written to disk until
        // the end.
        pdfDocument fullPdf = new pdfDocument("SolneVan", "SolneVan", false);

        // A null array counts as zero boards, so a null list of animations gives a total of just
        // the static boards.
        int total = ((staticBoards != null) ? staticBoards.Length : 0) + ((animatedBoards != null) ? animatedBoards.Length : 0);
        int current = 1;

        for (int i = 0; staticBoards != null && i < staticBoards.Length; i++)
        {
            var board = staticBoards[i];
            BoardManager.SelectBoard(board);
            // Waits one frame after selecting, so the capture runs on a later frame than the
            // selection.
            yield return 0;
            // The page goes in with asPdf and appendOnly set, so it is only added to fullPdf and
            // no separate file is written; the share popover is off.
            yield return Main.Instance.StartCoroutine(ExportDocumentCoroutine(path, null, true, true, fullPdf, true,false,current + "/" + total));
            current++;
        }
        for (int i = 0; animatedBoards != null && i < animatedBoards.Length; i++)
        {
            var board = animatedBoards[i];
            BoardManager.SelectAnimationBoard(board);
            yield return 0;
            yield return Main.Instance.StartCoroutine(ExportDocumentCoroutine(path, null, true, true, fullPdf, true, false, current + "/" + total));
            current++;
        }
        yield return 0;

        // Stays true unless createPDF throws, which then keeps the success dialog closed.
        bool pdfWritten = true;
        try
        {
            // A failure to write the PDF is logged, and the success dialog is shown only when the PDF was written.
            fullPdf.createPDF(path);
        }catch(Exception e)
        {
            pdfWritten = false;
            LogUtils.Log(e.Message, false);
        }

        // The indicator is hidden whether or not the PDF was written.
        BoardManager.ShowActivity(false);

        // The dialog is opened only after the end of the frame, once the hidden indicator is gone.
        yield return new WaitForEndOfFrame();
        if (pdfWritten)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.DOCUMENT_SUCCESS_TEXT, null);
        }
    }

    /// <summary>
    /// Chooses the upload flow from the provider type: a REST provider goes through the post-part
    /// API, and any other provider is treated as an FTP profile. The casts throw if the provider is
    /// not of the expected type, and sendToFtp and deleteFiles only affect the FTP flow.
    /// </summary>
    public static void SpecialExportToRepository(IRepositoryProvider rep, string folder, string title, string date, string dateFormat, bool sendToFtp = true, bool deleteFiles = true, RepositoryPostInputDialog.POST_TYPE postType = RepositoryPostInputDialog.POST_TYPE.POST, bool attachProject = true)
    {
        // Only the REST flow uses the repository's post API.
        if (rep.GetProviderType() == PROVIDER_TYPE.REST)
        {
            Main.Instance.StartCoroutine(InternalExportToRepository(folder, title, date, dateFormat, (RepositoryInstance)rep, postType, attachProject));
        }
        else
        {
            // The FTP flow receives the folder both as working directory and as the deletion
            // target.
            Main.Instance.StartCoroutine(InternalSpecialExportVelroTra((TPediaSettings.TPediaProfile)rep, folder, title, date, dateFormat, sendToFtp, deleteFiles, postType, attachProject));
        }
    }

    /*
     * 		                Metadata:
– S ou A: Team sheet or Animation – one item per sheet (S1, S2) or per animation (A1, A2)
– HingoName: Name of the Projet (file name or rename)
– BoardName: Name of the Sheet/Animation
– Notes: Comments field
– Filters: A list of all saved names of the Taxonomy
– ExtraFields: Playing field (players, area), Session  (                                                                                                                                                                                                        Intensity, duration, rest, repetition),
– Youtube: List of Youtube links (Global)
– FC: 4 Corners fields (Global)
- TpediaId: Original Project Id
- TpediaBundle: Original Bundle
     */

    private static IEnumerator InternalExportToRepository(string tempFolder, string title, string date, string dateFormat, RepositoryInstance repository, RepositoryPostInputDialog.POST_TYPE postType, bool attachProject)
    {
        // Uploads the project as one post through the REST API: BeginSharePost gives an upload id,
        // each non-empty board and animation becomes a part with a JPEG and a PDF, animations with
        // more than one frame also get an MP4, then the full PDF, the optional project file and
        // the commit follow. Each step runs only if the one before succeeded; cleanup, board
        // reselection and file deletion always run.
        int currentIndex = 0;
        var filesToDelete = new List<string>();
        // Shared by every callback; each step reads it right after the coroutine it started has
        // finished.
        ResponseStatus responseStatus = default(ResponseStatus);
        string postUploadId = null;
        
        bool success = true;
        SolneVanPost resultingPost = null;

        // Kept so the board the user was on is selected again after the loops have changed the
        // selection.
        var currentBoard = BoardManager.m_CurrentBoardView;
        pdfDocument fullPdf = new pdfDocument("SolneVan eBook", "SolneVan", false);

        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING);
        //Create and save the project file
        string projectFilePath;
        // An unsaved project is saved into the temporary folder and queued for deletion; a saved
        // project file is sent in place and never deleted.
        if (string.IsNullOrEmpty(BoardManager.m_CurrentBoardFile))
        {
            // The fixed name means only one such temporary project file exists per upload folder.
            projectFilePath = tempFolder + "/VelroTra_Project" + FileManagerSettings.SAVE_FILE_EXT;
            BoardManager.SaveAsBoardFile(projectFilePath, false);
            filesToDelete.Add(projectFilePath);
        }
        else
        {
            // The user's own file is referenced, not copied, so it stays outside filesToDelete.
            projectFilePath = BoardManager.m_CurrentBoardFile;
        }
        

        //Create the post
        var createPostBody = new CreatePostBody()
        {
            Name = !string.IsNullOrEmpty(title) ? title : Path.GetFileNameWithoutExtension(projectFilePath),
            PreviousRemotePostId = BoardManager.m_CurrentProjectTPediaBundleId,
            SubRepositoryId = repository.sub_repository_id,
        };

        // The extras, including the post type, are sent only when a date is given; the type is
        // "post" for POST and "session" for any other value.
        if (!String.IsNullOrEmpty(date))
        {
            createPostBody.mExtra = new List<CreatePostBody.Extra>()
            {
                new CreatePostBody.Extra(){Name = "date", Value = date},
                new CreatePostBody.Extra(){Name = "dateFormat", Value = dateFormat},
                new CreatePostBody.Extra(){Name = "postType", Value = postType == RepositoryPostInputDialog.POST_TYPE.POST ? "post" : "session"},
            };
        }

        // File info is gathered before the post starts, so the project file must already exist at
        // this point.
        createPostBody.ProjectFileInfo = RepositoryUtils.GetFileInfo(projectFilePath);

        // The returned upload id keys every later part, upload and commit call.
        yield return Main.Instance.StartCoroutine(
            repository.repositoryMethods.BeginSharePost(createPostBody, (aResponseStatus, astring) =>
            {
                responseStatus = aResponseStatus;
                postUploadId = astring;
            }));

        // A failed start skips all part creation, and only cleanup runs.
        success = responseStatus.result == MethodResult.OK;
            
        
        //Create each post part
        if (success)
        {
            //iterate through all boards and animations
            for (int i = 1; i < BoardManager.m_BoardViewList.Count && success; i++)
            {
                // Reset for each board, so an upload cannot use the id of an earlier part.
                string partId = null;
                // Indexes start at 1, so the list entry at index 0 is never exported.
                BoardManager.SelectBoard(i);
                yield return 0;
                // Empty boards are skipped and do not use up a number, so S1, S2 and so on count
                // only the boards that are exported.
                if (!BoardManager.m_CurrentBoardView.IsEmptyBoard())
                {
                    // Counts exported boards, numbering the S files.
                    currentIndex++;

                    // FilterIds is a copy of the active taxonomy indexes, or null when the board
                    // has none.
                    var tacBoard = new SolneVanPostPart()
                    {
                        Name = BoardManager.m_CurrentBoardView.m_BoardName,
                        Notes = BoardManager.m_CurrentBoardView.m_BoardComments,
                        FilterIds = (BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes != null) ? BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes.ToList() : null,
                        mExtra = new List<SolneVanPostPart.ExtraInfo>()
                        {
                            new SolneVanPostPart.ExtraInfo(){Key ="area", Value = BoardManager.m_CurrentBoardView.m_NotesSpace},
                            new SolneVanPostPart.ExtraInfo(){Key ="duration", Value = BoardManager.m_CurrentBoardView.m_NotesTime},
                            new SolneVanPostPart.ExtraInfo(){Key ="intensity", Value = BoardManager.m_CurrentBoardView.m_NotesIntensity},
                            new SolneVanPostPart.ExtraInfo(){Key ="players", Value = BoardManager.m_CurrentBoardView.m_NotesPlayers},
                            new SolneVanPostPart.ExtraInfo(){Key ="repetitions", Value = BoardManager.m_CurrentBoardView.m_NotesRepetition},
                            new SolneVanPostPart.ExtraInfo(){Key ="rest", Value = BoardManager.m_CurrentBoardView.m_NotesRest},
                            new SolneVanPostPart.ExtraInfo()
                            {
                                Key ="youtubeVideos",
                                ArrayValue = ConvertToYoutubeVideoArray(BoardManager.m_CurrentBoardView.m_VideoList.GetListInArray())
                            }
                        }
                    };

                    // The four corner entries are added only if at least one corner field has
                    // text; then all four are sent, including empty ones.
                    if (!string.IsNullOrEmpty(BoardManager.m_CurrentBoardView.m_FC1) || !string.IsNullOrEmpty(BoardManager.m_CurrentBoardView.m_FC2) || !string.IsNullOrEmpty(BoardManager.m_CurrentBoardView.m_FC3) || !string.IsNullOrEmpty(BoardManager.m_CurrentBoardView.m_FC4))
                    {
                        tacBoard.mExtra.Add(new SolneVanPostPart.ExtraInfo(){Key = "FourCornersTechnical", Value = BoardManager.m_CurrentBoardView.m_FC1});
                        tacBoard.mExtra.Add(new SolneVanPostPart.ExtraInfo(){Key = "FourCornersPhysical", Value = BoardManager.m_CurrentBoardView.m_FC3});
                        tacBoard.mExtra.Add(new SolneVanPostPart.ExtraInfo(){Key = "FourCornersPsychological", Value = BoardManager.m_CurrentBoardView.m_FC2});
                        tacBoard.mExtra.Add(new SolneVanPostPart.ExtraInfo(){Key = "FourCornersSocial", Value = BoardManager.m_CurrentBoardView.m_FC4});
                    }

                    // The callback supplies the part id that the content uploads below attach to.
                    yield return Main.Instance.StartCoroutine(
                        repository.repositoryMethods.CreatePostPart(postUploadId, tacBoard, (aResponseStatus, aPartId) =>
                        {
                            responseStatus = aResponseStatus;
                            partId = aPartId;
                        }));

                    // A failed part creation ends the loop, because its condition checks success.
                    success = responseStatus.result == MethodResult.OK;
                    if (success)
                    {
                        //Export Screenshot
                        var path = tempFolder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("S" + currentIndex + ".jpg", "");
                        // The board image is written into the temporary folder and deleted during
                        // cleanup.
                        yield return Main.Instance.StartCoroutine(SpecialStandaloneExportImage(path));
                        filesToDelete.Add(path);

                        // The image is attached to the part just created.
                        yield return Main.Instance.StartCoroutine(
                            repository.repositoryMethods.UploadPostPartContent(postUploadId, partId, path, aResponseStatus => { responseStatus = aResponseStatus; }));

                        success = responseStatus.result == MethodResult.OK;
                        if (success)
                        {
                            //Export Pdf
                            path = tempFolder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("S" + currentIndex + ".pdf", "");
                            // fullPdf is passed as the append target with appendOnly false, so a
                            // standalone page file is written at path as well.
                            yield return Main.Instance.StartCoroutine(ExportDocumentCoroutine(path, null, true, true, fullPdf ,false, false));
                            filesToDelete.Add(path);

                            yield return Main.Instance.StartCoroutine(
                                repository.repositoryMethods.UploadPostPartContent(postUploadId, partId, path, aResponseStatus =>
                                {
                                    responseStatus = aResponseStatus;
                                }));

                            success = responseStatus.result == MethodResult.OK;

                            yield return 0;
                            // The document export opens a success dialog of its own, which is
                            // closed here so the loop does not leave one open per page.
                            DialogController.Instance.CloseConfirmationDialog();
                        }
                    }
                }
            }

            
            // Animation numbering restarts, so the A files count from A1 as well.
            currentIndex = 0;
            // Starts at 1 like the board loop and stops at the first failure.
            for (int i = 1; i < BoardManager.m_AnimationBoardViewList.Count && success; i++)
            {
                string partId = null;
                BoardManager.SelectAnimationBoard(i);
                yield return 0;
                if (!BoardManager.m_CurrentBoardView.IsEmptyBoard())
                {
                    currentIndex++;

                    var tacBoard = new SolneVanPostPart()
                    {
                        Name = BoardManager.m_CurrentBoardView.m_BoardName,
                        Notes = BoardManager.m_CurrentBoardView.m_BoardComments,
                        FilterIds = (BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes != null) ? BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes.ToList() : null,
                        mExtra = new List<SolneVanPostPart.ExtraInfo>()
                        {
                            new SolneVanPostPart.ExtraInfo(){Key = "area", Value = BoardManager.m_CurrentBoardView.m_NotesSpace},
                            new SolneVanPostPart.ExtraInfo(){Key = "duration", Value = BoardManager.m_CurrentBoardView.m_NotesTime},
                            new SolneVanPostPart.ExtraInfo(){Key = "intensity", Value = BoardManager.m_CurrentBoardView.m_NotesIntensity},
                            new SolneVanPostPart.ExtraInfo(){Key = "players", Value = BoardManager.m_CurrentBoardView.m_NotesPlayers},
                            new SolneVanPostPart.ExtraInfo(){Key = "repetitions", Value = BoardManager.m_CurrentBoardView.m_NotesRepetition},
                            new SolneVanPostPart.ExtraInfo(){Key = "rest", Value = BoardManager.m_CurrentBoardView.m_NotesRest},
                            new SolneVanPostPart.ExtraInfo()
                            {
                                Key = "youtubeVideos",
                                ArrayValue = ConvertToYoutubeVideoArray(BoardManager.m_CurrentBoardView.m_VideoList.GetListInArray())
                            }
                        }
                    };

                    if (!string.IsNullOrEmpty(BoardManager.m_CurrentBoardView.m_FC1) || !string.IsNullOrEmpty(BoardManager.m_CurrentBoardView.m_FC2) || !string.IsNullOrEmpty(BoardManager.m_CurrentBoardView.m_FC3) || !string.IsNullOrEmpty(BoardManager.m_CurrentBoardView.m_FC4))
                    {
                        tacBoard.mExtra.Add(new SolneVanPostPart.ExtraInfo(){Key = "FourCornersTechnical", Value = BoardManager.m_CurrentBoardView.m_FC1});
                        tacBoard.mExtra.Add(new SolneVanPostPart.ExtraInfo(){Key = "FourCornersPhysical", Value = BoardManager.m_CurrentBoardView.m_FC3});
                        tacBoard.mExtra.Add(new SolneVanPostPart.ExtraInfo(){Key = "FourCornersPsychological", Value = BoardManager.m_CurrentBoardView.m_FC2});
                        tacBoard.mExtra.Add(new SolneVanPostPart.ExtraInfo(){Key = "FourCornersSocial", Value = BoardManager.m_CurrentBoardView.m_FC4});
                    }

                    yield return Main.Instance.StartCoroutine(
                        repository.repositoryMethods.CreatePostPart(postUploadId, tacBoard, (aResponseStatus, aPartId) =>
                        {
                            responseStatus = aResponseStatus;
                            partId = aPartId;
                        }));

                    success = responseStatus.result == MethodResult.OK;
                    if (success)
                    {
                        //Export Screenshot
                        var path = tempFolder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("A" + currentIndex + ".jpg", "");
                        yield return Main.Instance.StartCoroutine(SpecialStandaloneExportImage(path));
                        filesToDelete.Add(path);

                        yield return Main.Instance.StartCoroutine(
                            repository.repositoryMethods.UploadPostPartContent(postUploadId, partId, path, aResponseStatus => { responseStatus = aResponseStatus; } ));

                        success = responseStatus.result == MethodResult.OK;
                        if (success)
                        {
                            yield return 0;
                            DialogController.Instance.CloseConfirmationDialog();

                            //Export Pdf
                            path = tempFolder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("A" + currentIndex + ".pdf", "");
                            yield return Main.Instance.StartCoroutine(ExportDocumentCoroutine(path, null, true, true, fullPdf, false, false));
                            filesToDelete.Add(path);

                            yield return Main.Instance.StartCoroutine(
                                repository.repositoryMethods.UploadPostPartContent(postUploadId, partId, path, aResponseStatus =>
                                {
                                    responseStatus = aResponseStatus;
                                }));

                            success = responseStatus.result == MethodResult.OK;

                            if (success)
                            {
                                yield return 0;
                                DialogController.Instance.CloseConfirmationDialog();
                                // A video is made only for animations with more than one frame; a
                                // single frame gets just the image and PDF.
                                if (AnimatedBoardManager.m_CurrentAnimatedBoardView.m_NumberOfFrames > 1)
                                {
                                    //Export Video
                                    path = tempFolder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("A" + currentIndex + ".mp4", "");
                                    // Plays the animation through the video export into the .mp4
                                    // path using the camera destination, and waits until playback
                                    // is done.
                                    yield return Main.Instance.StartCoroutine(AnimatedBoardManager.m_CurrentAnimatedBoardView.PlayExportSync(AnimatedBoardManager.m_PLayExportFPS, ExportAnimDestEnum.ExportAnimToCamera, path, false));
                                    yield return 0;
                                    filesToDelete.Add(path);
                                    yield return Main.Instance.StartCoroutine(
                                        repository.repositoryMethods.UploadPostPartContent(postUploadId, partId, path, aResponseStatus => { responseStatus = aResponseStatus; }));
                                    success = responseStatus.result == MethodResult.OK;
                                }

                                DialogController.Instance.CloseConfirmationDialog();
                            }
                        }
                    }
                }
            }
        }


        // The full document is built and uploaded only if every part succeeded.
        if (success)
        {
            //Export fullPdf
            var path = tempFolder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("fullEBook.pdf", "");
            try
            {
                // Writes all pages collected during the loops.
                fullPdf.createPDF(path);
            }catch(Exception e)
            {
                success = false;
            }

            yield return 0;
            filesToDelete.Add(path);

            // The full PDF goes through the other-files upload, not as a post part.
            yield return Main.Instance.StartCoroutine(
                repository.repositoryMethods.UploadPostOtherFiles(postUploadId, path, aResponseStatus =>
                {
                    responseStatus = aResponseStatus;
                }));

            // The upload's result decides whether the project file and commit steps run.
            success = responseStatus.result == MethodResult.OK;
            
            LogUtils.Log("All files created and sent", false);
        }

        //All items submitted
        if (success && attachProject)
        {
            //Export file
            yield return Main.Instance.StartCoroutine(
                repository.repositoryMethods.UploadPostProjectFile(postUploadId, projectFilePath, aResponseStatus =>
                {
                    responseStatus = aResponseStatus;
                }));
            success = responseStatus.result == MethodResult.OK;
        }


        //Commit
        if (success)
        {
            // The post is committed only once every upload has succeeded.
            yield return Main.Instance.StartCoroutine(
                repository.repositoryMethods.CommitPost(postUploadId, (aResponseStatus, postReference) =>
                {
                    responseStatus = aResponseStatus;
                    resultingPost = postReference;
                }));

            // The remote post id is read only on success, because the reference may be unset
            // otherwise.
            success = responseStatus.result == MethodResult.OK;

            if (success)
            {
                // Stored so the next upload of this project sends it as PreviousRemotePostId.
                BoardManager.m_CurrentProjectTPediaBundleId = resultingPost.RemotePostId;
            }
        }

        // Cleanup runs on success and failure alike, and this flow opens no result dialog of its
        // own.
        BoardManager.ShowActivity(false);
        DialogController.Instance.ForceEndOfConfirmationDialogStack();
        BoardManager.ForceHideActivity();
        yield return 0;
        // The board is selected again by its kind, since animations and static boards use
        // different selection calls.
        if (currentBoard is AnimatedBoardView)
        {
            BoardManager.SelectAnimationBoard(currentBoard);
        }
        else
        {
            BoardManager.SelectBoard(currentBoard);
        }

        yield return 0;
        // Deletion errors are swallowed so one locked file does not stop the rest of the cleanup.
        foreach (var f in filesToDelete)
        {
            try
            {
                File.Delete(f);
            }
            catch
            {

            }
        }
        try
        {
            // The whole temporary folder and anything in it is removed, so the caller must pass a
            // folder used only for this upload.
            Directory.Delete(tempFolder, true);
        }
        catch
        {

        }
    }

    /// <summary>
    /// Exports every non-empty board and animation into a folder as JPEG, PDF and JSON, plus MP4
    /// for multi-frame animations and a full PDF, queuing each file on an FTP uploader as soon as
    /// it exists. Once all files are made it finishes the upload, calls the profile's signal URL,
    /// reports the result in a dialog, copies the final URL and deletes the files if asked.
    /// </summary>
    private static IEnumerator InternalSpecialExportVelroTra(TPediaSettings.TPediaProfile rep, string folder, string title, string date, string dateFormat, bool sendToFtpServer = true, bool deleteFiles = true, RepositoryPostInputDialog.POST_TYPE postType = RepositoryPostInputDialog.POST_TYPE.POST, bool attachProject = true)
    {
        // These flags are set from the uploader's callbacks, which this coroutine polls for the
        // result.
        int currentIndex = 0;
        bool ftpSent = false;
        bool ftpFailed = false;
        bool ftpSignalFailed = false;
        string failedMsg = "";
        bool ftpCancelled = false;
        bool ftpFinished = false;
        var filesToDelete = new List<string>();

        // Taxonomies are downloaded first when they are missing, because GetTaxonomiesForBoard
        // resolves the board indexes against them.
        if (!BoardManager.m_TaxonomyManager.IsTaxonomiesForProfileAvailable(rep))
        {
            yield return BoardManager.m_TaxonomyManager.DownloadTaxonomiesForProfile(rep, null, false);
        }
        
        // Kept so the original board can be selected again at the end.
        var currentBoard = BoardManager.m_CurrentBoardView;
        // Collects a page for each board, and is written as the full PDF at the end.
        pdfDocument fullPdf = new pdfDocument("SolneVan eBook", "SolneVan", false);

        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING);
        TPediaFTP tpediaFtp = null;
        if (sendToFtpServer)
        {
            // The uploader gets a random folder name and four callbacks: files sent, error (which
            // sets failed and finished), finish with a cancelled flag, and progress.
            tpediaFtp = new TPediaFTP(Path.GetRandomFileName(),
            new TPediaDelegateInline((paths) =>
            {
                ftpSent = true;
            }, (errorMessage) =>
            {
                ftpFailed = true;
                ftpFinished = true;
                failedMsg = errorMessage;
                LogUtils.Log(errorMessage, false);
                

            }, (cancelled) =>
            {
                ftpFinished = true;
                ftpCancelled = cancelled;
                LogUtils.Log("Finished ftp - Reason: " + (cancelled ? "Cancel" : "Success"), false);
            },
              (uploaded, totalFiles, percent) =>
            {
                // A negative percent means no percentage is known, so only the count is shown; 3
                // of 8 at 0.375 shows "3/8(38)", since 37.5 rounds up with the "0" format.
                if (percent >= 0)
                {
                    BoardManager.UpdateActivityLabel(DravatiaText.TPedia.TPEDIA_UPLOADING + ": " + uploaded + "/" + totalFiles + "(" + (percent * 100).ToString("0") + ")");
                    LogUtils.Log("Progress: " + uploaded + "/" + totalFiles + "(" + (percent * 100).ToString("0") + ")", false);
                }
                else
                {
                    BoardManager.UpdateActivityLabel(DravatiaText.TPedia.TPEDIA_UPLOADING + ": " + uploaded + "/" + totalFiles);
                    LogUtils.Log("Progress: " + uploaded + "/" + totalFiles, false);
                }
            }));

            // The profile must be set before Start so the uploader has its settings.
            tpediaFtp.SetTPediaProfile(rep);
            // The upload starts before any file exists, and files are queued one by one with
            // AddFile as they are created.
            tpediaFtp.Start();
        }

        // The project is queued only when attachProject is set; an unsaved project is saved into
        // the folder and deleted later, while a saved one is queued from its own location.
        if (attachProject)
        {
            if (string.IsNullOrEmpty(BoardManager.m_CurrentBoardFile))
            {
                var path = folder + "/VelroTra_Project" + FileManagerSettings.SAVE_FILE_EXT;
                BoardManager.SaveAsBoardFile(path, false);
                if (tpediaFtp != null)
                {
                    tpediaFtp.AddFile(path);
                }

                filesToDelete.Add(path);
            }
            else if (attachProject && tpediaFtp != null)
            {
                tpediaFtp.AddFile(BoardManager.m_CurrentBoardFile);
            }
        }


        // Index 0 is skipped as in the REST flow, and empty boards take no number.
        for (int i = 1; i < BoardManager.m_BoardViewList.Count; i++)
        {
            BoardManager.SelectBoard(i);
            yield return 0;
            if (!BoardManager.m_CurrentBoardView.IsEmptyBoard())
            {
                currentIndex++;

                // File names are sanitized and put into the working folder, so S1.jpg, S1.pdf and
                // S1.json share one board number.
                var path = folder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("S" + currentIndex + ".jpg", "");
                yield return Main.Instance.StartCoroutine(SpecialStandaloneExportImage(path));

                if (tpediaFtp != null)
                {
                    tpediaFtp.AddFile(path);
                }

                filesToDelete.Add(path);

                path = folder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("S" + currentIndex + ".pdf", "");
                yield return Main.Instance.StartCoroutine(ExportDocumentCoroutine(path, null, true, true, fullPdf, false, false));

                if (tpediaFtp != null)
                {
                    tpediaFtp.AddFile(path);
                }

                filesToDelete.Add(path);
                yield return 0;
                DialogController.Instance.CloseConfirmationDialog();
                // Static boards are serialized with JsonUtility; authorEmail is null when the
                // profile has no account, and velroTraHubId is null when the project id is -1.
                var json = JsonUtility.ToJson(new BoardShortInfo()
                {
                    name = BoardManager.m_CurrentBoardView.m_BoardName,
                    velroTraHubId = (BoardManager.m_CurrentProjectTPediaId != -1 ? BoardManager.m_CurrentProjectTPediaId.ToString() : null),
                    velroTraBundle = BoardManager.m_CurrentProjectTPediaBundleId,
                    taxonomies = GetTaxonomiesForBoard(rep, BoardManager.m_CurrentBoardView),
                    extra = new Extra()
                    {
                        area = BoardManager.m_CurrentBoardView.m_NotesSpace,
                        duration = BoardManager.m_CurrentBoardView.m_NotesTime,
                        intensity = BoardManager.m_CurrentBoardView.m_NotesIntensity,
                        players = BoardManager.m_CurrentBoardView.m_NotesPlayers,
                        repetitions = BoardManager.m_CurrentBoardView.m_NotesRepetition,
                        rest = BoardManager.m_CurrentBoardView.m_NotesRest,
                        youtubeVideos = ConvertToYoutubeVideoArray(BoardManager.m_CurrentBoardView.m_VideoList.GetListInArray())
                    },
                    categories = BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes,
                    notes = BoardManager.m_CurrentBoardView.m_BoardComments,
                    authorEmail = (!string.IsNullOrEmpty(rep.GetUserAccount()) ? rep.GetUserAccount() : null),
                    texts = GetTextsFromBoard(BoardManager.m_CurrentBoardView),
                    postTitle = (!string.IsNullOrEmpty(title) ? title : null),
                    postDate = (!string.IsNullOrEmpty(date) ? date : null),
                    postDateFormat = (!string.IsNullOrEmpty(dateFormat) ? dateFormat : null),
                    fourCornersPhysical = BoardManager.m_CurrentBoardView.m_FC3,
                    fourCornersPsychological = BoardManager.m_CurrentBoardView.m_FC2,
                    fourCornersSocial = BoardManager.m_CurrentBoardView.m_FC4,
                    fourCornersTechnical = BoardManager.m_CurrentBoardView.m_FC1,
                    postType = postType == RepositoryPostInputDialog.POST_TYPE.POST ? "post" : "session"
                });
                // The JSON lands next to the image and PDF of the same board, written as UTF-8.
                path = folder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("S" + currentIndex + ".json", "");
                System.IO.File.WriteAllText(path, json, System.Text.Encoding.UTF8);
                if (tpediaFtp != null)
                {
                    tpediaFtp.AddFile(path);
                }

                filesToDelete.Add(path);
            }
        }
        currentIndex = 0;
        // Animations are numbered from A1 again, in the same way as boards.
        for (int i = 1; i < BoardManager.m_AnimationBoardViewList.Count; i++)
        {
            BoardManager.SelectAnimationBoard(i);
            yield return 0;
            if (!BoardManager.m_CurrentBoardView.IsEmptyBoard())
            {
                currentIndex++;
                var path = folder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("A" + currentIndex + ".jpg", "");
                yield return Main.Instance.StartCoroutine(SpecialStandaloneExportImage(path));
                if (tpediaFtp != null)
                {
                    tpediaFtp.AddFile(path);
                }

                filesToDelete.Add(path);
                yield return 0;
                DialogController.Instance.CloseConfirmationDialog();

                path = folder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("A" + currentIndex + ".pdf", "");
                yield return Main.Instance.StartCoroutine(ExportDocumentCoroutine(path, null, true, true, fullPdf, false, false));

                if (tpediaFtp != null)
                {
                    tpediaFtp.AddFile(path);
                }

                filesToDelete.Add(path);
                yield return 0;
                DialogController.Instance.CloseConfirmationDialog();
                // Animations are serialized with Newtonsoft and the same fields as static boards.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(new BoardShortInfo()
                {
                    name = BoardManager.m_CurrentBoardView.m_BoardName,
                    velroTraHubId = (BoardManager.m_CurrentProjectTPediaId != -1 ? BoardManager.m_CurrentProjectTPediaId.ToString() : null),
                    velroTraBundle = BoardManager.m_CurrentProjectTPediaBundleId,
                    taxonomies = GetTaxonomiesForBoard(rep, BoardManager.m_CurrentBoardView),
                    extra = new Extra()
                    {
                        area = BoardManager.m_CurrentBoardView.m_NotesSpace,
                        duration = BoardManager.m_CurrentBoardView.m_NotesTime,
                        intensity = BoardManager.m_CurrentBoardView.m_NotesIntensity,
                        players = BoardManager.m_CurrentBoardView.m_NotesPlayers,
                        repetitions = BoardManager.m_CurrentBoardView.m_NotesRepetition,
                        rest = BoardManager.m_CurrentBoardView.m_NotesRest,
                        youtubeVideos = ConvertToYoutubeVideoArray(BoardManager.m_CurrentBoardView.m_VideoList.GetListInArray())
                    },
                    categories = BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes,
                    notes = BoardManager.m_CurrentBoardView.m_BoardComments,
                    authorEmail = (!string.IsNullOrEmpty(rep.GetUserAccount()) ? rep.GetUserAccount() : null),
                    texts = GetTextsFromBoard(BoardManager.m_CurrentBoardView),
                    postTitle = (!string.IsNullOrEmpty(title) ? title : null),
                    postDate = (!string.IsNullOrEmpty(date) ? date : null),
                    postDateFormat = (!string.IsNullOrEmpty(dateFormat) ? dateFormat : null),
                    fourCornersPhysical = BoardManager.m_CurrentBoardView.m_FC3,
                    fourCornersPsychological = BoardManager.m_CurrentBoardView.m_FC2,
                    fourCornersSocial = BoardManager.m_CurrentBoardView.m_FC4,
                    fourCornersTechnical = BoardManager.m_CurrentBoardView.m_FC1,
                    postType = postType == RepositoryPostInputDialog.POST_TYPE.POST ? "post" : "session"
                });
                path = folder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("A" + currentIndex + ".json", "");
                System.IO.File.WriteAllText(path, json, System.Text.Encoding.UTF8);
                if (tpediaFtp != null)
                {
                    tpediaFtp.AddFile(path);
                }

                filesToDelete.Add(path);
                // A video is made only when the animation has more than one frame.
                if (AnimatedBoardManager.m_CurrentAnimatedBoardView.m_NumberOfFrames > 1)
                {
                    path = folder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("A" + currentIndex + ".mp4", "");
                    yield return Main.Instance.StartCoroutine(AnimatedBoardManager.m_CurrentAnimatedBoardView.PlayExportSync(AnimatedBoardManager.m_PLayExportFPS, ExportAnimDestEnum.ExportAnimToCamera, path, false));
                    yield return 0;
                    if (tpediaFtp != null)
                    {
                        // Checks up to three times, two seconds apart, for the video to appear, so
                        // the wait is at most about six seconds; the file is queued whether or not
                        // it showed up.
                        int waits = 0;
                        while (waits < 3)
                        {
                            if(File.Exists(path)){
                                break;
                            }else{
                                Debug.Log ("File not found");
                                waits++;
                                yield return new WaitForSeconds (2f);
                            }
                        }

                        // Queued after the wait even if the file still does not exist.
                        tpediaFtp.AddFile(path);
                    }
                    filesToDelete.Add(path);
                }
                DialogController.Instance.CloseConfirmationDialog();
            }
        }
        //Export pdf
        var pathPDF = folder + "/" + FileManagerSettings.ReplaceInvalidFileNameChars("fullEBook.pdf", "");
        // A failure to write the full PDF is ignored here, and its path is still queued and marked
        // for deletion.
        try
        {
            fullPdf.createPDF(pathPDF);
        }catch(Exception e)
        {
            
        }

        yield return 0;

        // The full PDF is the last file added before the upload is finished.
        if (tpediaFtp != null)
        {
            tpediaFtp.AddFile(pathPDF);
        }

        filesToDelete.Add(pathPDF);

        LogUtils.Log("All files created", false);
        // If an error or a cancel came in while the files were being made, Finish is not called
        // and the result only goes to the log.
        if (tpediaFtp != null)
        {
            if (ftpFailed == true)
            {
                LogUtils.Log("Ftp Failed: " + failedMsg, false);
            }
            else if (ftpCancelled == true)
            {
                LogUtils.Log("Ftp Cancelled", false);
            }
            else
            {
                // Finish tells the uploader no more files follow; its callbacks then set the
                // finished or failed flag.
                tpediaFtp.Finish();
                // Polls every half second until the uploader reports it has finished or failed.
                while (ftpFinished == false && ftpFailed == false)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                if (ftpCancelled == false && ftpFailed == false)
                {
                    LogUtils.Log("Success Ftp Upload", false);
                    BoardManager.UpdateActivityLabel(DravatiaText.TPedia.TPEDIA_COMPLETING);
                    // The upload folder goes in as a query value with dots escaped as well, so a
                    // folder named x.y is sent as x%2Ey.
                    string url = rep.GetSignalServerURL() + "?dir=" + WWW.EscapeURL(tpediaFtp.baseFolder).Replace(".", "%2E");
                    if (!String.IsNullOrEmpty(rep.overrideDomain))
                    {
                        url = url + "&overdomain=" + WWW.EscapeURL(rep.overrideDomain);
                    }

                    if (!String.IsNullOrEmpty(rep.subdomain))
                    {
                        url = url + "&domain=" + WWW.EscapeURL(rep.subdomain);
                    }
                    else
                    {
                        // With no subdomain the domain parameter is the literal two-quote string,
                        // escaped to %22%22.
                        url = url + "&domain=" + WWW.EscapeURL("\"\"");
                    }
                    url = url +  "&full_url=" + WWW.EscapeURL(rep.GetHost());
                    // The current sport is sent as its integer enum value.
                    url = url + "&sport=" + (int)BoardManager.m_CurrentSport;
                    LogUtils.Log("Signal URL: " + url, false);
                    WWW www = new WWW(url);
                    yield return www;
                    // A request error keeps the upload counted as done but marks the signal step
                    // as failed.
                    if (www.error != null)
                    {
                        ftpSignalFailed = true;
                        failedMsg = www.error;
                    }
                }
            }
        }

        BoardManager.ShowActivity(false);
        DialogController.Instance.ForceEndOfConfirmationDialogStack();
        BoardManager.ForceHideActivity();
        yield return 0;
        if (currentBoard is AnimatedBoardView)
        {
            BoardManager.SelectAnimationBoard(currentBoard);
        }
        else
        {
            BoardManager.SelectBoard(currentBoard);
        }
        yield return 0;
        // Failed or cancelled uploads show failure 1 with the message, which a cancel leaves
        // empty; a failed signal request shows failure 2; otherwise success.
        if (tpediaFtp != null)
        {
            if (ftpFailed == true || ftpCancelled == true)
            {
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.TPedia.TPEDIA_FAILED + " 1 - " + failedMsg, null);
            }
            else
            {
                if (ftpSignalFailed == true)
                {
                    DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.TPedia.TPEDIA_FAILED + " 2 - " + failedMsg, null);
                }
                else
                {
                    DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.TPedia.TPEDIA_SUCCESS, null);
                }
                // Except in the failure 1 case, the final URL is put on the system clipboard
                // through a TextEditor's select-all and copy.
                TextEditor te = new TextEditor();
                te.text = tpediaFtp.finalUrl;
                te.SelectAll();
                te.Copy();
            }
        }

        // Only with deleteFiles are the listed files and then the whole folder removed, ignoring
        // errors.
        if (deleteFiles)
        {
            foreach (var f in filesToDelete)
            {
                try
                {
                    File.Delete(f);
                }
                catch
				{

				}
			}
            try
            {
                // Removes the folder and anything else inside it, so the folder must be used only
                // for this export.
                Directory.Delete(folder, true);
            }
            catch
			{

			}
        }
    }

	/// <summary>
	/// Starts the coroutine that shows the video success dialog.
	/// </summary>
	private static void moveVideoToAlbumSuccess()
	{
		Main.Instance.StartCoroutine (MoveVideoToAlbumSuccessCoroutine());
	}

	/// <summary>
	/// Hides the indicator, then opens the dialog only after the end of the frame.
	/// </summary>
	static IEnumerator MoveVideoToAlbumSuccessCoroutine()
	{
        BoardManager.ShowActivity(false);
        yield return new WaitForEndOfFrame();
        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.VIDEO_SUCCESS_TEXT, null);
	}

	/// <summary>
	/// Starts the coroutine that shows the video failure dialog; it is hooked to the writer's
	/// move-failed event.
	/// </summary>
	private static void moveVideoToAlbumFailed()
	{
		Main.Instance.StartCoroutine (MoveVideoToAlbumFailedCoroutine());
	}

	static IEnumerator MoveVideoToAlbumFailedCoroutine()
	{
        BoardManager.ShowActivity(false);
        yield return new WaitForEndOfFrame();
        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.VIDEO_FAILED_TEXT, null);
	}

	#endregion

	#region UTILITARIOS

	/// <summary>
	/// Resamples a texture on the CPU by bilinear sampling at each target pixel's normalized
	/// position. Example: scaling 200 by 100 to 100 by 50, target pixel 101 is column 1, row 2, so
	/// it samples u 0.01, v 0.04. The result has a mip chain and belongs to the caller.
	/// </summary>
	public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
	{
		// Created with mipmaps and in the source format; only mip level 0 is filled below.
		Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
		Color[] rpixels = result.GetPixels(0);
		// The product simplifies to 1 / targetWidth, so each step in x moves one target pixel in
		// normalized source space.
		float incX = (1.0f / source.width) * ((float)source.width / targetWidth);
		float incY = (1.0f / source.height) * ((float)source.height / targetHeight);
		for (int px = 0; px < rpixels.Length; px++)
		{
			// The flat index is split into a column (px % targetWidth) and a row (px /
			// targetWidth) and scaled into the 0..1 range of the source.
			rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * (float)Mathf.Floor(px / targetWidth));
		}
		result.SetPixels(rpixels, 0);
		result.Apply();
		return result;
	}

	/// <summary>
	/// Returns the screen size, or the largest part of the screen that has the SSHOT_ASPECTRATIO
	/// shape. A 1920 by 1080 screen is wider than 1.5, so the width is cut to 1620 by 1080; a 1024
	/// by 768 screen is narrower, so the height is cut to 1024 by 682.
	/// </summary>
	static Vector2 GetBestSshotSize( bool useScreenSize)
	{
		if (useScreenSize)
		{
			return new Vector2(Screen.width, Screen.height);
		}

		int screenWidth = Screen.width;
		int screenHeight = Screen.height;

		float wantedSSshotAspectRatio = SSHOT_ASPECTRATIO;
		float actualAspectRatio = (float)screenWidth / (float)screenHeight;
		// If the wanted ratio is wider than the screen, the full width is kept and the height is
		// reduced; otherwise the full height is kept and the width is reduced.
		if (wantedSSshotAspectRatio > actualAspectRatio)
		{
			//vou cortar as laterias
			return new Vector2(screenWidth, (int)Math.Truncate((screenWidth / wantedSSshotAspectRatio)));
		}
		else
		{
			//vou cortar a altura
			return new Vector2((int)Math.Truncate(screenHeight * wantedSSshotAspectRatio), screenHeight);
		}
	}

	/// <summary>
	/// Width divided by height of the chosen capture size, so with a 1620 by 1080 capture it is
	/// 1.5.
	/// </summary>
	static float GetSShotRatio(bool useScreenshize)
	{
		Vector2 sizeToGenerate = GetBestSshotSize(useScreenshize);
		return sizeToGenerate.x / sizeToGenerate.y;
	}

    public static void ExportSshot360iOS(List<Camera> l_camera)
    {
        Main.Instance.StartCoroutine(InternalExportSshot360iOS(l_camera));
    }

    public static void ExportSshotiOS(List<Camera> l_camera, bool useScreenSize, bool hideBottomBar, bool is2D = true, bool isVertical = false)
    {
        Main.Instance.StartCoroutine(InternalExportSshotiOS(l_camera, useScreenSize, hideBottomBar, is2D, isVertical));
    }

    static IEnumerator InternalExportSshotiOS(List<Camera> l_cameras, bool useScreenSize, bool hideBottomBar, bool is2D, bool isVertical)
    {
        yield return 0;
    }

    /// <summary>
    /// Starts the board image export into the export folder on Main's coroutine runner.
    /// </summary>
    public static void ExportSshotToCameraRoll(List<Camera> l_camera, bool useScreenSize, bool hideBottomBar, bool isVertical = false)
    {
        Main.Instance.StartCoroutine(InternalExportSshotToCameraRoll(l_camera, useScreenSize, hideBottomBar, isVertical));
    }

    public static void ExportSshot360Android(List<Camera> l_camera)
    {
        Main.Instance.StartCoroutine(InternalExportSshot360Android(l_camera));
    }

    /// <summary>
    /// Captures the board into the export folder at the quality height, with a width from the
    /// field's ratio and numbering through StoreScreenshot. In vertical mode it switches the first
    /// camera to the vertical thumb camera and rotates the board objects, then restores the
    /// rotation of the last global camera. The bottom UI is hidden during the capture if asked.
    /// </summary>
    static IEnumerator InternalExportSshotToCameraRoll(List<Camera> l_camera, bool useScreenSize, bool hideBottomBar, bool isVertical)
    {
        if (hideBottomBar)
        {
            UIMaster.Instance.HideForCapture();
        }

        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
        yield return 0;
        yield return new WaitForEndOfFrame();

        // The quality setting supplies only the height; the width is worked out from it below.
        int height = 0;
        QualityDefines.GetHeightForScreenShot(out height);
        // Uses 16:9 or 4:3; a 1080 height at 16:9 gives 1919, which the even check below makes
        // 1920.
        int width = (int)(height * (Main.isFieldScaleForNot43 ? 1.7777f : 1.33f));
        // A 2D photo thumb camera uses 1.6 instead, so 1080 becomes 1728.
        if (MainButtons.is2DView && BoardManager.IsCurrentCameraForPhotoThumb())
        {
            width = (int)(height * 1.6f);
        }

        // An odd width is raised by one, so the width is always even before the vertical case.
        if (width % 2 != 0)
        {
            width++;
        }
        string l_FullPath = null;

        if (isVertical)
        {
            // Replaces the first camera in the caller's list, so the caller sees the vertical
            // camera there afterwards.
            l_camera[0] = GameObject.Find("ThumbCameraVertical").GetComponent<Camera>();
            l_camera[0].transform.position = GameObject.Find("ThumbCamera").transform.position;
            float vertical_ratio = 0.765625f;
            l_camera[0].aspect = vertical_ratio;
            // Vertical width is 0.765625 times the height, so 1080 gives 826.
            width = (int)(vertical_ratio * height);

            var vertical_playerrotation = SportsPositions.CameraPlayerRotation[1];
            var vertical_objectrotation = SportsPositions.CameraObjectsRotation[1];
            var vertical_textrotation = SportsPositions.CameraTextRotation[1];
            BoardManager.RotateObjects(vertical_playerrotation, vertical_objectrotation, vertical_textrotation);
        }

        // '/' becomes '-' before the name is cleaned, so "A/B" gives the file name "A-B" instead
        // of a path into a subfolder.
        string boardName = BoardManager.m_CurrentBoardView.m_BoardName != null ? BoardManager.m_CurrentBoardView.m_BoardName.Replace('/', '-') : null;
        Texture2D l_Texture = GenerateScreenshotOfSpecificSize(l_camera, width, height, false);
        StoreScreenshot(l_Texture, BoardManager.m_CurrentBoardView.m_BoardName != null ? BestNameForFile(boardName) : "Board", out l_FullPath, false, false);

        // Puts back the rotation of the last global camera, undoing the vertical rotation from
        // above.
        if (isVertical)
        {
            int cameraindex = BoardManager.lastGlobalCamera.cameraIndex;
            var playerrotation = BoardManager.lastGlobalCamera.GetPlayerRotation();
            var objectrotation = BoardManager.lastGlobalCamera.GetObjectRotation();
            var textrotation = BoardManager.lastGlobalCamera.GetTextRotation();
            BoardManager.RotateObjects(playerrotation, objectrotation, textrotation);
        }

        yield return 0;

        GoogleAnalyticsHelper.LogEvent("ExportImage");

        if (!MainButtons.is2DView && UIMaster.Instance.threeDUI.isOverviewEnabled)
        {
            UIMaster.Instance.threeDUI.ResetOverview();
        }

        if (hideBottomBar)
        {
            UIMaster.Instance.ShowAfterCapture();
        }

        BoardManager.ShowActivity(false);
        yield return new WaitForEndOfFrame();
    }



    /// <summary>
    /// Exports the current board image to the given path for the repository flows: the 2D thumb
    /// camera in 2D, or the current 3D camera plus the player names camera when names are on. A
    /// null or empty path returns at once without capturing.
    /// </summary>
    public static IEnumerator SpecialStandaloneExportImage(string path)
    {


        // The empty-path check keeps a file from being written without a name.
        if (string.IsNullOrEmpty(path))
        {
            yield break;
        }

        List<Camera> cameras = new List<Camera>();

        // In 2D the size is not taken from the screen and the bottom bar stays visible.
        if (MainButtons.is2DView)
        {
            cameras.Add(GameObject.Find(BoardManager.m_CurrentBoardView.m_Camera.GetThumbCameraName(false)).GetComponent<Camera>());

            yield return Main.Instance.StartCoroutine(ExportSshotToPathStandaloneCoroutine(cameras, false, false, path));
        }
        else
        {
            // In 3D the capture uses the screen size and hides the bottom bar while it runs.
            cameras.Add(Board3DManager.CurrentCameraGameObject.GetComponent<Camera>());

            if (Board3DManager.IsPlayerNamesActive())
            {
                cameras.Add(Board3DManager.playerNamesCamera.GetComponent<Camera>());
            }
            yield return Main.Instance.StartCoroutine(ExportSshotToPathStandaloneCoroutine(cameras, true, true, path));
        }
    }

    /// <summary>
    /// Same camera choice as SpecialStandaloneExportImage, but the captured texture goes to the
    /// callback instead of a file, and the caller picks whether the screen size is used; a null
    /// callback returns at once.
    /// </summary>
    public static IEnumerator StandaloneExportImage(GenerateScreenShotTextureCallback callback, bool screenRes)
    {
        if (callback == null)
        {
            yield break;
        }
        List<Camera> cameras = new List<Camera>();

        if (MainButtons.is2DView)
        {
            cameras.Add(GameObject.Find(BoardManager.m_CurrentBoardView.m_Camera.GetThumbCameraName(false)).GetComponent<Camera>());
            yield return Main.Instance.StartCoroutine(ExportSshotToPathStandaloneCoroutine(cameras, screenRes, false, null, false, callback));
        }
        else
        {
            cameras.Add(Board3DManager.CurrentCameraGameObject.GetComponent<Camera>());

            if (Board3DManager.IsPlayerNamesActive())
            {
                cameras.Add(Board3DManager.playerNamesCamera.GetComponent<Camera>());
            }

            yield return Main.Instance.StartCoroutine(ExportSshotToPathStandaloneCoroutine(cameras, screenRes, true, null, false, callback));
        }
    }

    /// <summary>
    /// Starts the path-based capture as a coroutine the caller cannot wait for.
    /// </summary>
    public static void ExportSshotToCameraRollStandalone(List<Camera> l_camera, bool useScreenSize, bool hideBottomBar, string a_path, bool isVertical = false)
    {
        Main.Instance.StartCoroutine(InternalExportSshotToCameraRollStandalone(l_camera, useScreenSize, hideBottomBar, a_path, isVertical));
    }

    /// <summary>
    /// The coroutine form lets callers yield until the capture and its storing are done.
    /// </summary>
    public static IEnumerator ExportSshotToPathStandaloneCoroutine(List<Camera> l_camera, bool useScreenSize, bool hideBottomBar, string a_path, bool isVertical = false, GenerateScreenShotTextureCallback callback = null)
    {

        yield return Main.Instance.StartCoroutine(InternalExportSshotToCameraRollStandalone(l_camera, useScreenSize, hideBottomBar, a_path, isVertical, callback));
    }

    /// <summary>
    /// Captures at aspect times height: the screen aspect and height, or 16:9 at the quality
    /// height, with 1.6 for a 2D photo thumb camera and 0.765625 in vertical mode. The image is
    /// written to a_Path, or else handed to the callback; only the file path shows a success dialog
    /// and logs an analytics event.
    /// </summary>
    static IEnumerator InternalExportSshotToCameraRollStandalone(List<Camera> l_camera, bool useScreenSize, bool hideBottomBar, string a_Path, bool isVertical, GenerateScreenShotTextureCallback callback = null)
    {
        yield return 0;
        if (hideBottomBar)
        {
            UIMaster.Instance.HideForCapture();
        }

        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
        yield return new WaitForEndOfFrame();

        int height = 0;
        int width = 0;
        float aspect = 0;
        // With the screen size the aspect copies the screen, so a 2560 by 1440 screen gives
        // 1.7777.
        if (useScreenSize)
        {
            aspect = (float)Screen.width / (float)Screen.height;
        }
        else
        {
            aspect = 1.7777778f; //16:9 ratio
        }
		
        if (useScreenSize)
        {
            height = Screen.height;
        }
        else
        {
            QualityDefines.GetHeightForScreenShot(out height);
        }
        // The 2D photo thumb override comes after the screen aspect, so it applies in both cases.
        if (MainButtons.is2DView && BoardManager.IsCurrentCameraForPhotoThumb())
        {
            aspect = 1.6f;
        }

        // The vertical aspect comes last, so it wins over the others.
        if (isVertical)
        {
            l_camera[0] = GameObject.Find("ThumbCameraVertical").GetComponent<Camera>();
            l_camera[0].transform.position = GameObject.Find("ThumbCamera").transform.position;
            aspect = 0.765625f;
            l_camera[0].aspect = aspect;

            var vertical_playerrotation = SportsPositions.CameraPlayerRotation[1];
            var vertical_objectrotation = SportsPositions.CameraObjectsRotation[1];
            var vertical_textrotation = SportsPositions.CameraTextRotation[1];
            BoardManager.RotateObjects(vertical_playerrotation, vertical_objectrotation, vertical_textrotation);

        }

        // With a 1080 height at 16:9 the width is 1920; the first camera's aspect is set to match
        // so nothing is stretched.
        width = (int)(aspect * height);
        l_camera[0].aspect = aspect;
        Texture2D texture;
        PixelPerfectCamera pixelPerfect = null;
        // In 8-bit mode the pixel perfect component is turned off for the capture and its
        // reference resolution is used as the size.
        if (!MainButtons.is2DView && Board3DManager.instance.inEightBitMode)
        {
            pixelPerfect = Board3DManager.CurrentCameraGameObject.GetComponent<Camera>().GetComponent<PixelPerfectCamera>();
            GoogleAnalyticsHelper.LogEvent("ExportImage8b");
            if (pixelPerfect != null)
            {
                pixelPerfect.enabled = false;
                width = pixelPerfect.refResolutionX;
                height = pixelPerfect.refResolutionY;
                // The width is rounded down to a multiple of 16, so 330 becomes 320.
                width -= width % 16;
            }
            GoogleAnalyticsHelper.LogEvent("ExportImage8b");
        }

        // The pixel perfect component is enabled again right after the capture.
        texture = GenerateScreenshotOfSpecificSize(l_camera, width, height, false);
        if (pixelPerfect != null)
        {
            pixelPerfect.enabled = true;
        }

        // A path takes priority; the callback is only used when no path is given.
        if (a_Path != null)
        {
            StoreScreenshot(texture, a_Path);
        }
        else if (callback != null)
        {
            callback(texture);
        }

        if (isVertical)
        {
            int cameraindex = BoardManager.lastGlobalCamera.cameraIndex;
            var playerrotation = BoardManager.lastGlobalCamera.GetPlayerRotation();
            var objectrotation = BoardManager.lastGlobalCamera.GetObjectRotation();
            var textrotation = BoardManager.lastGlobalCamera.GetTextRotation();
            BoardManager.RotateObjects(playerrotation, objectrotation, textrotation);
        }

        BoardManager.ShowActivity(false);

        yield return new WaitForEndOfFrame();
        // With a callback no dialog or analytics event is produced, leaving the caller to report
        // the result.
        if (callback == null)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.IMAGE_SUCCESS_TEXT, null);

            GoogleAnalyticsHelper.LogEvent("ExportImage");
        }

        if (!MainButtons.is2DView && UIMaster.Instance.threeDUI.isOverviewEnabled)
        {
        	UIMaster.Instance.threeDUI.ResetOverview();
        }
        if (hideBottomBar)
        {
        	UIMaster.Instance.ShowAfterCapture();
        }
    }

    /// <summary>
    /// Starts the 360 capture on Main's coroutine runner, writing to a_path or passing the texture
    /// to the callback.
    /// </summary>
    public static void ExportSshot360(List<Camera> l_camera, string a_path, GenerateScreenShotTextureCallback callback = null)
    {
        Main.Instance.StartCoroutine(InternalExport360Sshot(l_camera, a_path, callback));
    }

    /// <summary>
    /// Renders a 360 equirectangular image and writes it to a_Path as a JPEG with the header
    /// resource spliced in, or hands the texture to the callback when there is no path. The width
    /// worked out here is only logged, since GenerateScreenshot360 sizes the image from its own
    /// quality setting.
    /// </summary>
    static IEnumerator InternalExport360Sshot(List<Camera> l_camera, string a_Path, GenerateScreenShotTextureCallback callback = null)
    {
        int width = 0;

        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
        yield return 0;
        Texture2D texture;
        PixelPerfectCamera pixelPerfect = null;
        if (!MainButtons.is2DView && Board3DManager.instance.inEightBitMode)
        {
            pixelPerfect = Board3DManager.CurrentCameraGameObject.GetComponent<Camera>().GetComponent<PixelPerfectCamera>();
            GoogleAnalyticsHelper.LogEvent("ExportImage3608b");
            if (pixelPerfect != null)
            {
                pixelPerfect.enabled = false;
                width = pixelPerfect.refResolutionX;
                width -= width % 16;
            }
        }
        else
        {
            int height = 0;
            QualityDefines.GetHeightForScreenShot(out height);
            width = height;
        }

        Debug.Log("Initia Width: " + width + " -> Final widht: " + NearestSuperiorPowerOf2(width));

        texture = GenerateScreenshot360(l_camera);
        if (pixelPerfect != null)
        {
            pixelPerfect.enabled = true;
        }
        // In the file branch the texture is encoded and destroyed here; in the callback branch it
        // is not destroyed, so the callback owns it.
        if (a_Path != null && texture != null)
        {
            //Writing texture header of pano
            byte[] bytes = texture.EncodeToJPG(QualityDefines.GetJPEGQuality());
            UnityEngine.Object.DestroyImmediate(texture);
            TextAsset itemsCampoBytes = (TextAsset)Resources.Load("Bytes/headerPano");
            FileStream fs = File.Create(a_Path);
            // Same three-part write as StoreScreenshot with meta360: the JPEG marker first, then
            // the resource bytes, then the rest of the image.
            fs.Write(bytes, 0, 2);
            fs.Write(itemsCampoBytes.bytes, 0, itemsCampoBytes.bytes.Length);
            fs.Write(bytes, 2, bytes.Length - 2);
            fs.Close();
        }
        else if (callback != null && texture != null)
        {
            callback(texture);
        }

        BoardManager.ShowActivity(false);
        yield return new WaitForEndOfFrame();

        // A dialog and analytics event follow only when no callback is given.
        if (callback == null)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.IMAGE_SUCCESS_TEXT, null);

            GoogleAnalyticsHelper.LogEvent("ExportImage360");
        }
    }

    /// <summary>
    /// Saves the project temporarily, renders a 360 image and stores it in the gallery folder under
    /// the board name plus "_360" with the header resource spliced in; 8-bit mode turns the pixel
    /// perfect component off during the capture.
    /// </summary>
    static IEnumerator InternalExportSshot360Android(List<Camera> l_camera)
    {
        int width = 0;

        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
        yield return 0;
        // The temporary save runs before the capture.
        Main.Instance.TemporarySave();

        string l_FullPath;
        PixelPerfectCamera pixelPerfect = null;
        if (!MainButtons.is2DView && Board3DManager.instance.inEightBitMode)
        {
            pixelPerfect = Board3DManager.CurrentCameraGameObject.GetComponent<Camera>().GetComponent<PixelPerfectCamera>();
            GoogleAnalyticsHelper.LogEvent("ExportImage3608b");
            if (pixelPerfect != null)
            {
                pixelPerfect.enabled = false;
                width = pixelPerfect.refResolutionX;
                width -= width % 16;
            }
        }
        else
        {
            int height = 0;
            QualityDefines.GetHeightForScreenShot(out height);
            width = height;
        }

        Debug.Log("Initia Width: " + width + " -> Final widht: " + NearestSuperiorPowerOf2(width));

        string boardName = BoardManager.m_CurrentBoardView.m_BoardName != null ? BoardManager.m_CurrentBoardView.m_BoardName.Replace('/', '-') : null;
        // The gallery flag and the 360 flag are both set, so the file gets a free name in the
        // gallery folder and the spliced header.
        StoreScreenshot(GenerateScreenshot360(l_camera), BoardManager.m_CurrentBoardView.m_BoardName != null ? BestNameForFile(boardName) + "_360" : "Board360", out l_FullPath, true, true);
        if (pixelPerfect != null)
        {
            pixelPerfect.enabled = true;
        }

        BoardManager.ShowActivity(false);

        yield return 0;

        GoogleAnalyticsHelper.LogEvent("ExportImage360");
        BoardManager.ShowActivity(false);
        yield return new WaitForEndOfFrame();
    }

    static IEnumerator InternalExportSshot360iOS(List<Camera> l_camera, GenerateScreenShotTextureCallback callback = null)
    {
        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
        yield return 0;

        Main.Instance.TemporarySave();

        GoogleAnalyticsHelper.LogEvent("ExportImage360");
    }

    /// <summary>
    /// Rounds up to the next power of two by taking 2 to the ceiling of log2 n; 1000 gives log2 of
    /// about 9.97, rounded up to 10, so 1024.
    /// </summary>
    static int NearestSuperiorPowerOf2(int n)
	{
		return (int)Math.Pow(2, Math.Ceiling(Mathf.Log(n, 2)));
	}

	#endregion

	#region MAIL IOS

	/// <summary>
	/// Starts the mail screenshot coroutine.
	/// </summary>
	public static void ExportSshotViaEmail(List<Camera> l_camera, bool useScreenSize, bool hideBottomBar)
	{
		Main.Instance.StartCoroutine(InternalExportSshotViaEmail(l_camera, useScreenSize, hideBottomBar));
	}

	/// <summary>
	/// Captures the board into the export folder through GenerateAndStoreScreenshot, shows the UI
	/// again, and records the file path for deletion when mailing ends.
	/// </summary>
	static IEnumerator InternalExportSshotViaEmail(List<Camera> l_camera, bool useScreenSize, bool hideBottomBar)
	{
        if(hideBottomBar)
        {
            UIMaster.Instance.HideForCapture();
        }
        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
        bool l_Available = true;
		yield return 0;
		if (!l_Available)
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.NO_EMAIL_TEXT, null);
            BoardManager.ShowActivity(false);
            UIMaster.Instance.ShowAfterCapture();
            yield break;
		}

		string l_FullPath;
        // The board name is cleaned with BestNameForFile, or a fixed default name is used when the
        // board has none.
        string l_FileName = GenerateAndStoreScreenshot(BoardManager.m_CurrentBoardView.m_BoardName != null ? BestNameForFile(BoardManager.m_CurrentBoardView.m_BoardName) : "SolneVan", out l_FullPath, false, l_camera, useScreenSize);
		yield return 0;

        if(hideBottomBar)
        {
            UIMaster.Instance.ShowAfterCapture();
        }

        BoardManager.ShowActivity(false);
        // Records the path in exportFilePath, so EtceteraManager_mailComposerFinished can delete
        // the file later.
        SendSshotViaEmail(l_FullPath, l_FileName, "SolneVan");
	}

	#endregion

	#region DOCUMENT
	/// <summary>
	/// Starts a single-board document export as a coroutine the caller cannot wait for.
	/// </summary>
	public static void ExportDocument(string path = null, Camera screenshotCamera = null, bool is2D = true, bool asPdf = false)
	{
		// PDF is chosen when asPdf is set or the path ends with ".pdf", a case-sensitive check;
		// "plan.PDF" with asPdf false is stored as an image at "plan.PDF.jpg".
		Main.Instance.StartCoroutine (InternalExportDocument (path, screenshotCamera, is2D, ((path != null && path.EndsWith(".pdf")) || asPdf), null, false, true));
	}

    /// <summary>
    /// Same export as a coroutine the caller can yield on; the repository flows use it to add pages
    /// to a shared PDF.
    /// </summary>
    public static IEnumerator ExportDocumentCoroutine(string path = null, Camera screenshotCamera = null, bool is2D = true, bool asPdf = false, pdfDocument appendPDF = null, bool appendOnly = false, bool showSharePopover = true, string pageNumber = "")
    {
        yield return Main.Instance.StartCoroutine(InternalExportDocument(path, screenshotCamera, is2D, ((path != null && path.EndsWith(".pdf")) || asPdf), appendPDF, appendOnly, showSharePopover, pageNumber));
    }

    /// <summary>
    /// Has DocumentExportManager lay out a page for the current board, waits until it stops
    /// adjusting, sizes the page so its longer side equals the quality resolution, renders the
    /// board into the page's screenshot area and then the page camera itself, and stores the page
    /// as PDF or JPEG. It always ends with a success dialog and an analytics event.
    /// </summary>
    private static IEnumerator InternalExportDocument(string path, Camera screenshotCamera = null, bool is2D = true, bool asPdf = false, pdfDocument appendPDF = null, bool onlyAppend = false, bool showSharePopover = true, string pageNumber = "")
    {
        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
		yield return 0;
		Camera l_Camera = screenshotCamera;
		// Without a given camera it uses the 2D thumb camera or the current 3D camera.
		if (screenshotCamera == null)
		{
			if (is2D)
			{
                l_Camera = GameObject.Find(BoardManager.m_CurrentBoardView.m_Camera.GetThumbCameraName(false)).GetComponent<Camera>();
			}
			else
			{
				l_Camera = Board3DManager.CurrentCameraGameObject.GetComponent<Camera>();
            }
        }
        List<Camera> cameras = new List<Camera>();
        cameras.Add(l_Camera);

        // The page layout uses the screenshot shape GetBestSshotSize would give, so the board
        // image matches that ratio.
        Vector2 expectedScreenshotSize = GetBestSshotSize(false);
        // The page label is handed to the layout, which is how the one-per-page export shows "1/3"
        // and so on.
        DocumentExportManager.ExportRegularDocument(expectedScreenshotSize, BoardManager.m_CurrentBoardView, pageNumber);


        // Waits frame by frame until the layout reports it has stopped adjusting.
        while (DocumentExportManager.isAdjusting)
        {
            yield return 0;
        }

        // The page height comes from the camera's width and aspect; a 1600 pixel width at aspect
        // 1.6 gives a height of 1000.
        int width = DocumentExportManager.documentCamera.pixelWidth;
        int height = (int)(DocumentExportManager.documentCamera.pixelWidth / DocumentExportManager.documentCamera.aspect);
        int maxHeight;
        int minHeight;
        // Sorts the two sides so the longer one can be scaled to the target resolution.
        if (width > height)
        {
            maxHeight = width;
            minHeight = height;
        }
        else
        {
            maxHeight = height;
            minHeight = width;
        }
        int bestResolution;
        QualityDefines.GetBestResForDocument(out bestResolution);
        // With a longer side of 1600 and a best resolution of 2480 the scale is 1.55, so the 1000
        // side becomes 1550 and the page renders at 2480 by 1550.
        float scale_factor = bestResolution / (float)maxHeight;
        minHeight = (int)(minHeight * scale_factor);
        if (width > height)
        {
            width = bestResolution;
            height = minHeight;
        }
        else
        {
            width = minHeight;
            height = bestResolution;
        }

        // The layout reports what fraction of the page the board image takes.
        Vector2 screenshoPercentArea = DocumentExportManager.ExportRegularScreenshotGetScreenshotSizePercent();
        // The board height is that fraction of the page height, and the width follows the
        // screenshot ratio; with 0.5 of 1550 and a 1.5 ratio that is 1162 by 775.
        Vector2 totalBoardSize = new Vector2(height * screenshoPercentArea.y * expectedScreenshotSize.x / expectedScreenshotSize.y, height * screenshoPercentArea.y);

        // The board is rendered into its own texture at the area's size and handed to the layout.
        Texture2D boardScreenshot = GenerateScreenshotOfSpecificSize(cameras, (int)totalBoardSize.x, (int)totalBoardSize.y, false);
        DocumentExportManager.ExportRegularSetFinakScreenshot(boardScreenshot);

        Debug.Break();
        // The page camera is captured with antialiasing off.
        Texture2D l_Texture = GenerateScreenshotOfSpecificSize(DocumentExportManager.documentCamera, width, height, true);
        if (asPdf)
        {
            StoreDocumentPDF(l_Texture, path, appendPDF, onlyAppend);
        }
        else
        {
            StoreScreenshot(l_Texture, path);
        }
        yield return new WaitForEndOfFrame();
        DocumentExportManager.ClearLastExport();
        BoardManager.ShowActivity(false);

        yield return new WaitForEndOfFrame();

        // The dialog text follows the format chosen at the start.
        if (asPdf)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.DOCUMENT_SUCCESS_TEXT, null);
        }
        else
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.IMAGE_SUCCESS_TEXT, null);
        }
        GoogleAnalyticsHelper.LogEvent("ExportDocumentStandard" + (asPdf ? "PDF" : "Image"));

        // Both textures are destroyed after the dialog; any exceptions while destroying are
        // ignored.
        if (l_Texture != null)
        {
            try
            {
                UnityEngine.Object.DestroyImmediate(l_Texture);
            }
            catch(Exception ee)
            {

            }
            if (boardScreenshot != null)
            {
                try
                {
                    UnityEngine.Object.DestroyImmediate(boardScreenshot);
                }catch(Exception e)
                {

                }
            }
        }
    }

    public static void ShareAndroid(string a_FilePath, string a_MimeType)
    {
    }

    /// <summary>
    /// Starts the team record document export; the PDF choice uses the same ".pdf" suffix rule as
    /// ExportDocument.
    /// </summary>
    public static void ExportRecordDocument(TeamModel teamModel, string path = null, bool asPdf = false)
    {
       Main.Instance.StartCoroutine(InternalExportRecordDocument(teamModel, path, ((path != null && path.EndsWith(".pdf")) || asPdf)));
    }

    /// <summary>
    /// Here the document manager itself produces the file; this coroutine only shows the indicator,
    /// waits for the manager to finish adjusting, clears the export and reports the result.
    /// </summary>
    private static IEnumerator InternalExportRecordDocument(TeamModel teamModel, string path = null, bool asPdf = false)
    {
        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
        yield return 0;
        
        // Path and format go straight to the manager, which decides where and how the file is
        // written.
        DocumentExportManager.ExportRecordDocument(teamModel, path, asPdf);

        while (DocumentExportManager.isAdjusting)
        {
            yield return new WaitForEndOfFrame();
        }
        
        yield return new WaitForEndOfFrame();
        
        DocumentExportManager.ClearLastExport();
        BoardManager.ShowActivity(false);
        yield return new WaitForEndOfFrame();
        
        if (asPdf)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.DOCUMENT_SUCCESS_TEXT, null);
        }
        else
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.IMAGE_SUCCESS_TEXT, null);
        }
        GoogleAnalyticsHelper.LogEvent("ExportDocumentSquad" + (asPdf ? "PDF" : "Image"));
    }

    /// <summary>
    /// Starts the multi-board document export with the same ".pdf" suffix rule.
    /// </summary>
    public static void ExportBoardsDocument(string documentName, int[] staticBoards, int[] animatedBoards, string path = null, bool asPdf = false)
	{
		Main.Instance.StartCoroutine(InternalExportBoardsDocument(documentName, staticBoards, animatedBoards, path, ((path != null && path.EndsWith(".pdf")) || asPdf)));
	}

	/// <summary>
	/// Hands the board lists to DocumentExportManager, waits until it stops adjusting, clears the
	/// export and shows the dialog matching the format.
	/// </summary>
	private static IEnumerator InternalExportBoardsDocument(string documentName, int[] staticBoards, int[] animatedBoards, string path = null, bool asPdf = false)
	{
        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
        yield return 0;
		GoogleAnalyticsHelper.LogEvent ("ExportDocumentMultiBoards");
		// The lists are passed unchanged, so null handling is up to the manager.
		DocumentExportManager.ExportBoardDocument(documentName, staticBoards, animatedBoards, path, asPdf);

		while(DocumentExportManager.isAdjusting)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForEndOfFrame();
		DocumentExportManager.ClearLastExport();
        BoardManager.ShowActivity(false);
		yield return new WaitForEndOfFrame();
        if (asPdf)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.DOCUMENT_SUCCESS_TEXT, null);
        }
        else
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.IMAGE_SUCCESS_TEXT, null);
        }
	}

    /// <summary>
    /// Starts a vertical match document for the given board.
    /// </summary>
    public static void ExportBoardVerticalDocument(BoardView boardView, string path = null, bool asPdf = false)
    {
        Main.Instance.StartCoroutine(InternalExportBoardDocument(boardView, path, true, ((path != null && path.EndsWith(".pdf")) || asPdf)));
    }

    public static void ExportBoardHorizontalDocument(BoardView boardView, string path = null, bool asPdf = false)
    {
        Main.Instance.StartCoroutine(InternalExportBoardDocument(boardView, path, false, ((path != null && path.EndsWith(".pdf")) || asPdf)));
    }

    /// <summary>
    /// Captures the board, in vertical mode with its objects rotated and the vertical thumb camera,
    /// then has DocumentExportManager lay out the match page with both team models and stores the
    /// page camera's image at the regular document size as PDF or JPEG.
    /// </summary>
    private static IEnumerator InternalExportBoardDocument(BoardView boardView, string path, bool isVertical, bool asPdf = false)
    {
        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));

        yield return 0;
        // The rotation is applied first and a frame passes, so the capture happens after the
        // objects are rotated.
        if (isVertical)
        {
            var vertical_playerrotation = SportsPositions.CameraPlayerRotation[1];
            var vertical_objectrotation = SportsPositions.CameraObjectsRotation[1];
            var vertical_textrotation = SportsPositions.CameraTextRotation[1];
            BoardManager.RotateObjects(vertical_playerrotation, vertical_objectrotation, vertical_textrotation);
        }
        yield return new WaitForEndOfFrame();

        Camera boardCamera;
        if (isVertical)
        {
            // Vertical mode uses the first thumb camera listed in SportsPositions.
            boardCamera = GameObject.Find(SportsPositions.CameraThumbs[0]).GetComponent<Camera>();
        }
        else
        {
            boardCamera = GameObject.Find(BoardManager.m_CurrentBoardView.m_Camera.GetThumbCameraName(false)).GetComponent<Camera>();
        }
        // Captured at GetBestSshotSize, so the board image keeps the screen-cropped ratio.
        Texture2D boardScreenshot = GenerateScreenshot(boardCamera, false);
        
        // Ajusta imagem
        yield return new WaitForEndOfFrame();

        // The rotation is undone right after handing over the screenshot, before the page is
        // rendered.
        if (isVertical)
        {
            DocumentExportManager.ExportBoardDocumentVertical(boardView, BoardManager.m_CurrentTeam1Model, BoardManager.m_CurrentTeam2Model, boardScreenshot);

            int cameraindex = BoardManager.lastGlobalCamera.cameraIndex;
            var playerrotation = BoardManager.lastGlobalCamera.GetPlayerRotation();
            var objectrotation = BoardManager.lastGlobalCamera.GetObjectRotation();
            var textrotation = BoardManager.lastGlobalCamera.GetTextRotation();
            BoardManager.RotateObjects(playerrotation, objectrotation, textrotation);
        }
        else
        {
            DocumentExportManager.ExportBoardDocumentHorizontal(boardView, BoardManager.m_CurrentTeam1Model, BoardManager.m_CurrentTeam2Model, boardScreenshot);
        }

        while (DocumentExportManager.isAdjusting)
        {
            yield return new WaitForEndOfFrame();
        }

        int width;
        int height;
        // The page is rendered at the fixed regular document size, with antialiasing on.
        QualityDefines.GetRegularDocumentSize(out width, out height);
        Texture2D l_Texture = GenerateScreenshotOfSpecificSize(DocumentExportManager.documentCamera, width, height, false);

        if (asPdf)
        {
            StoreDocumentPDF(l_Texture, path);
        }
        else
        {
            StoreScreenshot(l_Texture, path);
        }

        yield return new WaitForEndOfFrame();

        DocumentExportManager.ClearLastExport();
        BoardManager.ShowActivity(false);

        yield return new WaitForEndOfFrame();

        if (asPdf)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.DOCUMENT_SUCCESS_TEXT, null);
        }
        else
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.IMAGE_SUCCESS_TEXT, null);
        }

        // ?: binds looser than +, so the format suffix is added only in the horizontal case: a
        // vertical PDF logs ExportDocumentMatchVert, a horizontal PDF ExportDocumentMatchHorPDF.
        GoogleAnalyticsHelper.LogEvent(isVertical ? "ExportDocumentMatchVert" : "ExportDocumentMatchHor" + (asPdf ? "PDF" : "Image"));
    }

    #endregion

    #region EMAIL
    /// <summary>
    /// Records the file so the mail-finished handler can delete it, and logs an analytics event.
    /// </summary>
    static void SendSshotToCameraRoll(string a_FullPath, string mime = null)
	{
		exportFilePath = a_FullPath;
		GoogleAnalyticsHelper.LogEvent("ExportImage");
	}

    /// <summary>
    /// Deletes the last recorded export file once mailing ends, ignoring delete errors, and clears
    /// the field so the same path is not deleted twice.
    /// </summary>
    public static void EtceteraManager_mailComposerFinished(string obj)
    {
        if(exportFilePath != null)
        {
            try
            {
                File.Delete(exportFilePath);
            }
            catch
            {

            }
            exportFilePath = null;
        }
    }

    /// <summary>
    /// Records the file for deletion after mailing and logs an analytics event.
    /// </summary>
    private static void SendSshotViaEmail(string a_FullPath, string a_AttachmmentFileName, string a_Subject)
    {
        exportFilePath = a_FullPath;
        GoogleAnalyticsHelper.LogEvent("ExportToMail");
    }
    

    /// <summary>
    /// Starts the project mail coroutine, which shows and hides the activity indicator and logs an
    /// analytics event.
    /// </summary>
    public static void ExportProjectViaEmail(string projectPath, string projectName)
	{
		Main.Instance.StartCoroutine (InternalExportProjectViaEmail (projectPath, projectName));
	}

	static IEnumerator InternalExportProjectViaEmail(string projectPath, string projectName)
	{
        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));
        bool l_Available = true;
		yield return 0;

		if (!l_Available)
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.NO_EMAIL_TEXT, null);
            BoardManager.ShowActivity(false);
            yield break;
		}

		yield return 0;

		BoardManager.ShowActivity(false);

		yield return new WaitForEndOfFrame();
		GoogleAnalyticsHelper.LogEvent("ExportToMail");
	}

	//Share
	public static void ExportProject(string projectPath)
	{
		Main.Instance.StartCoroutine (InternalExportProject (projectPath));
	}

	static IEnumerator InternalExportProject(string projectPath)
	{
		GoogleAnalyticsHelper.LogEvent("ExportProject");

		yield break;
	}

	/// <summary>
	/// Starts the coroutine that saves a copy of the current project into the export folder.
	/// </summary>
	public static void ExportCurrentProjct()
	{
		Main.Instance.StartCoroutine (InternalExportCurrentProject ());
	}

	/// <summary>
	/// Saves the project under its own name, or a fixed share name when unsaved, into the export
	/// folder, then restores the current file and edited state so the copy does not replace the
	/// user's file. For a current file named Match the copy is the export path plus Match and the
	/// save extension.
	/// </summary>
	static IEnumerator InternalExportCurrentProject()
	{
		BoardManager.ShowActivity(true);
		yield return 0;
		
		string directoryPath = "";
        directoryPath = FileManagerSettings.GetApplicationExportPath();
		
		bool isEdited = BoardManager.m_CurrentFileEdited;
		string previousProjectFile;
		string fileName;
		string projectPath;
		// With no current file, null is restored afterwards, so the project stays unsaved.
		if (String.IsNullOrEmpty(BoardManager.m_CurrentBoardFile))
		{
			previousProjectFile = null;
			fileName = "SolneVan_Share";
			projectPath = directoryPath + fileName + FileManagerSettings.SAVE_FILE_EXT;
		}
		else
		{
			previousProjectFile = BoardManager.m_CurrentBoardFile;
			fileName = Path.GetFileNameWithoutExtension (BoardManager.m_CurrentBoardFile);
			projectPath = directoryPath + fileName + FileManagerSettings.SAVE_FILE_EXT;
		}

		// Saving as changes the current file, which is why the previous value is written back
		// below.
		BoardManager.SaveAsBoardFile (projectPath, true);
		yield return new WaitForSeconds (1.0f);

		// Restored after a one second wait, along with the edited flag from before the save.
		BoardManager.m_CurrentBoardFile = previousProjectFile;
		BoardManager.SetEdited (isEdited);

		BoardManager.ShowActivity(false);
		GoogleAnalyticsHelper.LogEvent("ExportProject");
	}

	/// <summary>
	/// Attaches the finish, move and append handlers to the writer's static events once, guarded by
	/// avWriterEventsRegistered.
	/// </summary>
	private static void RegisterAVWriterWindowsEvents()
	{
		// Without the guard each call would add the handlers again and every event would run them
		// more than once.
		if (!avWriterEventsRegistered)
		{
			AVWriterWindows.videoRecordingFinishedSuccess += videoSuccess;
			AVWriterWindows.videoRecordingFinishedFailed += videoFailed;
			AVWriterWindows.videoMoveToCameraFinishedSuccess += moveVideoToAlbumSuccess;
			AVWriterWindows.videoMoveToCameraFinishedFailed += moveVideoToAlbumFailed;
			AVWriterWindows.videoAppendFailed += videoAppendFinished;
			AVWriterWindows.videoAppendSuccess += videoAppendFinished;
			avWriterEventsRegistered = true;
		}
	}

    public static void FFMpegAndroid_OnSuccess()
    {
    }

    /// <summary>
    /// Marks the Android pipe as failed if one exists; without a pipe the call does nothing.
    /// </summary>
    public static void FFMpegAndroid_OnFail(string message)
    {
        if (ffmpegPipeAndroid != null)
        {
            ffmpegPipeAndroid.success = false;
        }
    }
    #endregion
    /// <summary>
    /// Converts an RGB24 texture into planar YUV 4:2:0: a full-size Y plane, then a quarter-size U
    /// plane, then a quarter-size V plane, 1.5 bytes per pixel. Rows are read from the last one up,
    /// flipping the image vertically. White (255, 255, 255) gives Y 235, U 128, V 128.
    /// </summary>
    private static byte[] ConvertRGBtoYUV420P(Texture2D a_Texture)
    {
        int width = a_Texture.width;
        int height = a_Texture.height;
        byte[] bytes = a_Texture.GetRawTextureData();
        // For 1920 by 1080, imageSize is 2073600; U starts there, V starts at 2592000 and the
        // buffer holds 3110400 bytes.
        int imageSize = width * height;
        int dimens = imageSize / 4;
        // Assumes three bytes per pixel and no row padding in the raw data, which is what RGB24
        // readback gives.
        byte[] yuv = new byte[imageSize * 3 / 2];
        int Y = 0;
        int U = imageSize;
        int V = imageSize + dimens;
        int r = 0, g = 0, b = 0, y = 0, u = 0, v = 0;
        int originalI = 0;
        int semiI = 0;
        for (int j = 0; j < height; j++)
        {
            // Starts at the last source row and steps up one row per output row, flipping top and
            // bottom.
            originalI = (height - (j + 1)) * 3 * width;
            for (int i = 0; i < width; i++)
            {
                r = bytes[originalI++] & 0xff;
                g = bytes[originalI++] & 0xff;
                b = bytes[originalI++] & 0xff;

                // Integer forms of the studio-range YUV formulas: the +128 rounds before the
                // shift, and the offsets put Y at 16..235 and chroma around 128.
                y = ((66 * r + 129 * g + 25 * b + 128) >> 8) + 16;
                u = ((-38 * r - 74 * g + 112 * b + 128) >> 8) + 128;
                v = ((112 * r - 94 * g - 18 * b + 128) >> 8) + 128;
                yuv[Y++] = (byte)Mathf.Clamp(y, 0, 255);

                // Chroma is taken from even rows at even running pixel counts; with even width and
                // height that is exactly imageSize / 4 samples per plane.
                if (j % 2 == 0 && semiI % 2 == 0)
                {

                        try
                        {
                            yuv[U++] = (byte)Mathf.Clamp(u, 0, 255);
                            yuv[V++] = (byte)Mathf.Clamp(v, 0, 255);
                        }
                        catch
                        {
                            throw new Exception("Capote");
                        }


                }
                semiI++;
            }
        }
        return yuv;
    }

    /// <summary>
    /// Buffer shared by the two unsafe converters and reused between calls, so a returned array is
    /// overwritten by the next conversion and must be used before then.
    /// </summary>
    private static byte[] reuseYUV;

    /// <summary>
    /// Same planar layout and math as ConvertRGBtoYUV420P, but writes through pointers into the
    /// shared buffer.
    /// </summary>
    private unsafe static byte[] UnsafeConvertRGBtoYUV420P(Texture2D a_Texture)
    {
        int width = a_Texture.width;
        int height = a_Texture.height;
        byte[] bytes = a_Texture.GetRawTextureData();
        int imageSize = width * height;
        int dimens = imageSize / 4;
        // A new buffer is made only when there is none or the frame size changed; otherwise the
        // old bytes are overwritten.
        if (reuseYUV == null)
        {
            reuseYUV = new byte[imageSize * 3 / 2];
        }
        else if (reuseYUV.Length != imageSize * 3 / 2)
        {
            reuseYUV = new byte[imageSize * 3 / 2];
        }
        int Y = 0;
        int U = imageSize;
        int V = imageSize + dimens;
        int r = 0, g = 0, b = 0, y = 0, u = 0, v = 0;
        int originalI = 0;
        int semiI = 0;
        
        // The buffer is pinned so the garbage collector cannot move it while pointers into it are
        // in use.
        fixed (byte* f = reuseYUV)
        {
            
            for (int j = 0; j < height; j++)
            {
                originalI = (height - (j + 1)) * 3 * width;
                // The source bytes are pinned again for each row, and the row pointer starts at
                // that row's offset.
                fixed (byte* s = bytes)
                {
                    byte* byteStart = s + originalI;
                    for (int i = 0; i < width; i++)
                    {
                        r = (*byteStart & 0xff);
                        byteStart++;
                        g = (*byteStart & 0xff);
                        byteStart++;
                        b = (*byteStart & 0xff);
                        byteStart++;

                        y = ((66 * r + 129 * g + 25 * b + 128) >> 8) + 16;
                        u = ((-38 * r - 74 * g + 112 * b + 128) >> 8) + 128;
                        v = ((112 * r - 94 * g - 18 * b + 128) >> 8) + 128;
                        f[Y] = (byte)Mathf.Clamp(y, 0, 255);
                        Y++;
                        if (j % 2 == 0 && semiI % 2 == 0)
                        {
                            try
                            {
                                f[U] = (byte)Mathf.Clamp(u, 0, 255);
                                U++;
                                f[V] = (byte)Mathf.Clamp(v, 0, 255);
                                V++;
                            }
                            catch
                            {
                                throw new Exception("Capote");
                            }
                        }
                        semiI++;
                    }

                }
            }
        }
        return reuseYUV;
    }

    /// <summary>
    /// Semi-planar variant: the Y plane is followed by U and V samples interleaved in pairs, using
    /// the same shared buffer and sampling as the planar converters.
    /// </summary>
    private unsafe static byte[] UnsafeConvertRGBtoYUV420SP(Texture2D a_Texture)
    {
        int width = a_Texture.width;
        int height = a_Texture.height;
        byte[] bytes = a_Texture.GetRawTextureData();
        int imageSize = width * height;
        int dimens = imageSize / 4;
        if (reuseYUV == null)
        {
            reuseYUV = new byte[imageSize * 3 / 2];
        }
        else if (reuseYUV.Length != imageSize * 3 / 2)
        {
            reuseYUV = new byte[imageSize * 3 / 2];
        }
        int Y = 0;
        // One running index fills the interleaved chroma area, moving two bytes per sample.
        int UV = imageSize;
        int r = 0, g = 0, b = 0, y = 0, u = 0, v = 0;
        int originalI = 0;
        int semiI = 0;

        fixed (byte* f = reuseYUV)
        {

            for (int j = 0; j < height; j++)
            {
                originalI = (height - (j + 1)) * 3 * width;
                fixed (byte* s = bytes)
                {
                    byte* byteStart = s + originalI;
                    for (int i = 0; i < width; i++)
                    {
                        r = (*byteStart & 0xff);
                        byteStart++;
                        g = (*byteStart & 0xff);
                        byteStart++;
                        b = (*byteStart & 0xff);
                        byteStart++;

                        y = ((66 * r + 129 * g + 25 * b + 128) >> 8) + 16;
                        u = ((-38 * r - 74 * g + 112 * b + 128) >> 8) + 128;
                        v = ((112 * r - 94 * g - 18 * b + 128) >> 8) + 128;
                        f[Y] = (byte)Mathf.Clamp(y, 0, 255);
                        Y++;
                        if (j % 2 == 0 && semiI % 2 == 0)
                        {
                            try
                            {
                                // U is written before V in each pair.
                                f[UV] = (byte)Mathf.Clamp(u, 0, 255);
                                UV++;
                                f[UV] = (byte)Mathf.Clamp(v, 0, 255);
                                UV++;
                            }
                            catch
                            {
                                throw new Exception("Capote");
                            }
                        }
                        semiI++;
                    }

                }
            }
        }
        return reuseYUV;
    }

    /// <summary>
    /// Another planar 4:2:0 conversion that reads rows in their stored order, with no flip and no
    /// rounding or clamping; white still gives Y 235. It allocates three bytes per pixel although
    /// only 1.5 are filled.
    /// </summary>
    private static byte[] ConvertTextureRGB24ToYUV420(Texture2D a_Texture)
    {
        byte[] original = a_Texture.GetRawTextureData();
        var total = a_Texture.width * a_Texture.height;
        // Sized at three times the pixel count, so the bytes after 1.5 times stay zero.
        var newData = new byte[total * 3];
        var uIndex = total;
        var vIndex = uIndex + (uIndex / 4);
        var writeIndex = 0;
        for (int j = 0; j < a_Texture.height; ++j)
        {
            // On even rows every iteration handles two pixels: chroma comes from the first, and
            // both get a Y value.
            if (j % 2 == 0)
            {
                for (int i = 0; i < a_Texture.width; i += 2)
                {
                    var r = original[3 * writeIndex];
                    var g = original[3 * writeIndex + 1];
                    var b = original[3 * writeIndex + 2];
                    // The byte cast truncates instead of clamping, so values outside 0..255 wrap
                    // around.
                    newData[writeIndex++] = (byte)(((66 * r + 129 * g + 25 * b) >> 8) + 16);
                    newData[uIndex++] = (byte)(((-38 * r + -74 * g + 112 * b) >> 8) + 128);
                    newData[vIndex++] = (byte)(((112 * r + -94 * g + -18 * b) >> 8) + 128);
                    r = original[3 * writeIndex];
                    g = original[3 * writeIndex + 1];
                    b = original[3 * writeIndex + 2];
                    newData[writeIndex++] = (byte)(((66 * r + 129 * g + 25 * b) >> 8) + 16);
                }
            }
            else
            {
                for (int i = 0; i < a_Texture.width; ++i)
                {
                    var r = original[3 * writeIndex];
                    var g = original[3 * writeIndex + 1];
                    var b = original[3 * writeIndex + 2];
                    newData[writeIndex++] = (byte)(((66 * r + 129 * g + 25 * b) >> 8) + 16);
                }
            }
        }
        return newData;
    }

    /// <summary>
    /// FFmpeg support is assumed from Android API level 24 upward.
    /// </summary>
    public static bool AndroidSupportsFFMPEG(){
        return GetAndroidVersion() >= 24;
    }
    
    /// <summary>
    /// Reads Build.VERSION.SDK_INT through JNI; if the query throws, the value from before is kept,
    /// which is int.MaxValue until a query succeeds.
    /// </summary>
    public static int GetAndroidVersion(){
        try
        {
            // The Java class handle is disposed as soon as the value has been read.
            using(var jc = new AndroidJavaClass("android.os.Build$VERSION"))
                androidVersion = jc.GetStatic<int>("SDK_INT");
        }catch(Exception e){

        }
        return androidVersion;
    }
}
