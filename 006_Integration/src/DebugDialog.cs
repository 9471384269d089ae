/*
 * Debug overlay that shows an averaged frame rate, the current quality settings and the render
 * resolution, and lets them be changed from text fields. OnEnable resets the sampling and fills
 * the inputs from the live settings. Update collects per-frame samples and refreshes every label
 * once per updateInterval seconds. ApplyButton writes the inputs back to Application and
 * QualitySettings, and CloseButton hides the parent canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugDialog : MonoBehaviour
{
	public float updateInterval = 0.5f;
    /// <summary>
    /// Seconds left in the current sampling window, the sum of per-frame rate samples, and how many
    /// frames went into that sum.
    /// </summary>
    private float timeleft = 0.5f;
    private float accum = 0; 
    private float frames = 0;
    Canvas canvas;

    public Text fpsText;
    public Text antialiasText;
    public Text shadowText;
    public Text targetFPS;
    public Text vsync;
    public Text res;
    public InputField targetFPSInput;
    public InputField antialiasInput;
    public InputField shadowInput;
    public InputField vsyncInput;

    public Toggle ffmpegAndroidToggle;

    void Start()
    {
        ffmpegAndroidToggle.onValueChanged.RemoveAllListeners();
        ffmpegAndroidToggle.onValueChanged.AddListener((bool value) =>
        {
            // Stores the toggle state in PlayerPrefs as 1 or 0 on every change; the toggle itself
            // is hidden in OnEnable.
            PlayerPrefs.SetInt("ffmpegAndroidToggle", ffmpegAndroidToggle.isOn ? 1 : 0);
        });
    }

    void OnEnable()
    {
        timeleft = updateInterval;
        accum = 0;
        frames = 0;
        ffmpegAndroidToggle.gameObject.SetActive( false );
        targetFPSInput.text = Application.targetFrameRate.ToString();
        antialiasInput.text = QualitySettings.antiAliasing.ToString();
        shadowInput.text = ((int)QualitySettings.shadows).ToString();
        vsyncInput.text = QualitySettings.vSyncCount.ToString();
        canvas = transform.parent.GetComponent<Canvas>();
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds timeScale / deltaTime, so the shown value is the mean of per-frame
        // rates. At 0.02 s frames and scale 1, 25 samples of 50 sum to 1250, giving "FPS: 50.00",
        // and timeScale 0 shows 0.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            fpsText.text = "FPS: " + (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0;
            frames = 0;

            targetFPS.text = "Target FPS: " + Application.targetFrameRate;
            shadowText.text = "Shadows: " + QualitySettings.shadows;
            vsync.text = "VSync: " + QualitySettings.vSyncCount;
            
            // When the UI camera renders into a texture, antialiasing and resolution come from
            // that texture; otherwise they come from QualitySettings and the camera's pixel size.
            if (canvas.worldCamera.targetTexture != null)
            {
                antialiasText.text = "Antialias: " + canvas.worldCamera.targetTexture.antiAliasing;
                res.text = "Res: " + canvas.worldCamera.targetTexture.width + " x " + canvas.worldCamera.targetTexture.height;
            }
            else
            {
                antialiasText.text = "Antialias: " + QualitySettings.antiAliasing;
                res.text = "Res: " + canvas.worldCamera.pixelWidth + " x " + canvas.worldCamera.pixelHeight;
            }
        }
    }

    /// <summary>
    /// Each field is parsed with int.Parse, which throws on text that is not an integer, so
    /// settings after the failing field are left unchanged. The shadow value is cast straight to
    /// ShadowQuality.
    /// </summary>
    public void ApplyButton()
    {
        Application.targetFrameRate = int.Parse(targetFPSInput.text);
        QualitySettings.antiAliasing = int.Parse(antialiasInput.text);
        QualitySettings.shadows = (ShadowQuality)int.Parse(shadowInput.text);
        QualitySettings.vSyncCount = int.Parse(vsyncInput.text);
    }

    public void CloseButton()
    {
        canvas.gameObject.SetActive(false);
    }
}
