using UnityEngine;
  
 public class CameraNavigation
 { 
     //Initial Camera is the one we have as the default one on editor, so
     //if something happens or no camera is switched we go back to this one
    public CameraInstace m_InitialCamera;
    public CameraInstace m_CurrentCamera;

    //This is the camera we actually move around for the 2D images.
    public Camera m_MainCamera;

    //Sensitivity Variables.
    public float SENSITIVITY_X = 20.0f;
    public float SENSITIVITY_Y = 20.0f;
    public float SENSITIVITY_ZOOM = 600.0f;

    //Create an initial camera so we can go back to it when needed.
    public CameraNavigation()
    {
        m_InitialCamera = new CameraInstace();
    }

    //All that we do in here is Updating the current camera based
    //on where did the user leave it.
    public void Update(bool a_MouseDown)
     {
        float SensitivityX;
        float SensitivityY;
        float SensitivityZoom;
        bool changedSomething = false;

        if (a_MouseDown)
        {
            changedSomething = true;
            // Input is scaled by deltaTime so panning speed does not depend on frame rate.
            SensitivityX = (Input.GetAxis("Mouse X") * SENSITIVITY_X) * Time.deltaTime;
            SensitivityY = (Input.GetAxis("Mouse Y") * SENSITIVITY_Y) * Time.deltaTime;

            // Negated so the camera moves against the drag and the board appears to follow the
            // cursor.
            m_MainCamera.transform.Translate(-SensitivityX, -SensitivityY, 0);
        }
        else
        {
            // changedSomething is true on both paths, so m_CurrentCamera is always overwritten and
            // must be assigned through SetCameraInstance before the first Update.
            changedSomething = true;
            SensitivityZoom = (Input.GetAxis("Mouse ScrollWheel") * SENSITIVITY_ZOOM) * Time.deltaTime;
            // A positive scroll lowers the field of view, which zooms in.
            m_MainCamera.fieldOfView -= SensitivityZoom;
        }
        if (changedSomething)
        {
            m_CurrentCamera.m_Fov = m_MainCamera.fieldOfView;
            m_CurrentCamera.m_Position.x = m_MainCamera.transform.position.x;
            m_CurrentCamera.m_Position.y = m_MainCamera.transform.position.y;
            m_CurrentCamera.m_Position.z = m_MainCamera.transform.position.z;
        }      
    }

    //Setter to set where the camera should be going, it is enough
    //if we only set the main camera's field of view a transform.
    public void SetCameraInstance(CameraInstace a_Camera)
    {
        m_MainCamera.transform.position = new Vector3(a_Camera.m_Position.x, a_Camera.m_Position.y, a_Camera.m_Position.z);
        m_MainCamera.fieldOfView = a_Camera.m_Fov;
        // Keeps the caller's instance, not a copy, so later Update calls write into it; pass
        // Clone() to keep the original intact.
        m_CurrentCamera = a_Camera;
    }

    //Setter for the main camera to set a fov and translation.
    public void SetMainCamera(Camera a_Camera)
    {
        m_InitialCamera.m_Fov = a_Camera.fieldOfView;
        // Records the starting pose that RestorePosition returns to; call this before Update or
        // RestorePosition.
        m_InitialCamera.m_Position = new Vector3(a_Camera.transform.position.x, a_Camera.transform.position.y, a_Camera.transform.position.z);
        m_MainCamera = a_Camera;
    }

    //Call if we want to go back to the best fit instance of the camera
    public void RestorePosition()
    {
        m_MainCamera.fieldOfView = m_InitialCamera.m_Fov;
        m_MainCamera.transform.position = new Vector3(m_InitialCamera.m_Position.x, m_InitialCamera.m_Position.y, m_InitialCamera.m_Position.z);
    }
 }

//just makes it a little bit easier to work with the camera when thits us this much properties into a class.
public class CameraInstace
{
     public float m_Fov;
     public Vector3 m_Position;

     /// <summary>
     /// Builds a separate instance, so changes to the clone do not reach this one.
     /// </summary>
     public CameraInstace Clone()
     {
        return new CameraInstace()
        {
             m_Position = new Vector3(this.m_Position.x, this.m_Position.y, this.m_Position.z),
             m_Fov = this.m_Fov
        };
     }
 }
