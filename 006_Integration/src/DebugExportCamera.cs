/*
 * Averages frames per second over windows of updateInterval seconds and draws the result in red
 * with the target frame rate and quality settings; Update writes the fps text that OnGUI reads.
 */
using UnityEngine;

public class DebugExportCamera : MonoBehaviour
{	
	public float updateInterval = 0.5F;
	
	private float timeleft = 0.5F;
	
	private float accum = 0.0F;
	private float frames = 0;
	
	private string fps;
	
	private Vector2 nativeSize = new Vector2 (1024, 768);
	
	void OnEnable ()
	{
		timeleft = updateInterval;
		accum = 0;
		frames = 0;
	}
	
	private void OnGUI ()
	{
		// Labels are positioned for 1024x768 and stretched to the screen, so at 2048x1536 the
		// scale is 2.
		Vector3 scale = new Vector3 (Screen.width / nativeSize.x, Screen.height / nativeSize.y, 1);
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, scale);
		GUI.color = Color.red;
		
		GUI.Label(new Rect(20.0f, 20.0f, 100.0f, 100.0f), fps);
		GUI.Label(new Rect(20.0f, 40.0f, 100.0f, 100.0f), "Target FPS: " + Application.targetFrameRate);
		GUI.Label(new Rect(20.0f, 60.0f, 100.0f, 100.0f), "Antialias: " + QualitySettings.antiAliasing.ToString ());
		GUI.Label(new Rect(20.0f, 80.0f, 100.0f, 100.0f), "Shadows: " + QualitySettings.shadows);	
		GUI.Label(new Rect(20.0f, 120.0f, 100.0f, 100.0f), "VSync: " + QualitySettings.vSyncCount);
	}	
	
	// Update is called once per frame
	void Update ()
	{
		timeleft -= Time.deltaTime;
		// Sums each frame's rate scaled by timeScale; at 60 fps and scale 1 this adds 60.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		
		if(timeleft <= 0.0 )
		{
			// Three frames at 50, 60 and 70 give 180/3, shown as "FPS: 60.00".
			fps = "FPS: " + (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}

	}
}
