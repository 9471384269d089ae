/*
 * Loads a chosen image into a Texture2D and hands it to the caller's PickImageFinishedDelegate,
 * with optional cropping, EXIF rotation and downscaling on the way. The path loaders run as
 * coroutines on Main.Instance. They read the file through WWW with a file URL, then call back with
 * the texture, or with null on failure. The static m_PickCallback is shared by the pick requests
 * and by the handlers for native picker events; those handlers pass their result to it and delete
 * the file recorded in imagePick. ResizeTexture does bilinear sampling, and VerifyMaxSize uses it
 * to keep textures within maxSize, which SetMaxImageSize changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ExifLib;
using UnityEngine.EventSystems;
using UnityEngine.UI;

class ImagePicker
{
	/// <summary>
	/// Bounds that VerifyMaxSize enforces; they start at 1024 by 1024 and are replaced by
	/// SetMaxImageSize.
	/// </summary>
	private static Vector2 maxSize = new Vector2(1024, 1024);
	
    /// <summary>
    /// Per-axis fallback in SetMaxImageSize when a requested size is zero or negative.
    /// </summary>
    private const int MAX_IMAGE_SIZE = 1024;
    /// <summary>
    /// Path of a picked image file, set by EtceteraManager_imagePickerChoseImagePath; the load and
    /// cancel handlers delete this file and then reset the field to null.
    /// </summary>
    private static string imagePick;
    /// <summary>
    /// Single callback that the picker handlers report to; each new pick or path load replaces it,
    /// so only the latest request receives a result.
    /// </summary>
    private static PickImageFinishedDelegate m_PickCallback;
    private static bool registered = false;

    /// <summary>
    /// Delegate to be called when the pick image action finishes
    /// </summary>
    public delegate void PickImageFinishedDelegate(Texture2D texture);


    /// <summary>
    /// Saved pick arguments that the iOsDialogPermission handlers pass back into PickImage when a
    /// confirmation dialog closes.
    /// </summary>
    private static int tempX;
    private static int tempY;
    private static int tempW;
    private static int tempH;
    private static int tempRW;
    private static int tempRH;
    private static PickImageFinishedDelegate tempCallback;

    /// <summary>
    /// Replays the saved arguments into the seven-argument PickImage whatever the DialogResult is.
    /// </summary>
    public static void iOsDialogPermission(ConfirmationDialog.DialogResult result)
    {
        ImagePicker.PickImage(tempX, tempY, tempW, tempH, tempRW, tempRH, tempCallback);
    }

    /// <summary>
    /// Same as above, but uses the five-argument overload, which takes no resize sizes.
    /// </summary>
    public static void iOsDialogPermissionShort(ConfirmationDialog.DialogResult result)
    {
        ImagePicker.PickImage(tempX, tempY, tempW, tempH, tempCallback);
    }

    /// <summary>
    /// Stores a_Callback as m_PickCallback so that the native picker handlers below can deliver
    /// their result, and sets registered on the first call.
    /// </summary>
    public static void PickImage(int a_PromptX, int a_PromptY, int a_PromptW, int a_PromptH, int a_ImgResizedWidth, int a_ImgResizedHeight, PickImageFinishedDelegate a_Callback)
    {
        m_PickCallback = a_Callback;

        if(!registered)
        {
            registered = true;
        }
    }

    /// <summary>
    /// Requests a image to be picked from the users 
    /// </summary>
    /// <param name="a_PromptX">Prompt x.</param>
    /// <param name="a_PromptY">Prompt y.</param>
    /// <param name="a_PromptW">Prompt w.</param>
    /// <param name="a_PromptH">Prompt h.</param>
    /// <param name="a_Callback">A_ callback.</param>
    public static void PickImage(int a_PromptX, int a_PromptY, int a_PromptW, int a_PromptH, PickImageFinishedDelegate a_Callback)
    {
        m_PickCallback = a_Callback;

        if (!registered)
        {
            registered = true;
        }
    }
	
	/// <summary>
	/// Starts the crop-to-fill loader as a coroutine on Main.Instance, so the callback fires in a
	/// later frame and not inside this call.
	/// </summary>
	public static void PickImageFromPath(string a_FullPath, int a_ImgResizedWidth, int a_ImgResizedHeight, PickImageFinishedDelegate a_Callback)
	{
		Main.Instance.StartCoroutine(InternalPickImageFromPath(a_FullPath, a_ImgResizedWidth, a_ImgResizedHeight, a_Callback));
	}
	
	/// <summary>
	/// Produces a texture of exactly a_ImgResizedWidth by a_ImgResizedHeight. It scales the image
	/// so that it covers the target on both axes, then copies out the centred part. A WWW error or
	/// any exception ends with the callback receiving null. Intermediate textures are destroyed
	/// here.
	/// </summary>
	public static IEnumerator InternalPickImageFromPath(string a_FullPath, int a_ImgResizedWidth, int a_ImgResizedHeight, PickImageFinishedDelegate a_Callback)
	{
		Texture2D l_AuxTex = null;
		Texture2D l_Result = null;
		m_PickCallback = a_Callback;

		Debug.Log("Path: " + a_FullPath);
		WWW www = new WWW("file:///" + a_FullPath);
		yield return www;

		if(www.error != null)
		{
			Debug.Log("error: " + www.error);
		}
		else
		{
			try
			{
				l_AuxTex = www.texture;
				if(www.error == null)
				{
					Debug.Log("Texture " + l_AuxTex.width + "x" + l_AuxTex.height);
					float resizedRatio = (float)a_ImgResizedWidth/(float)a_ImgResizedHeight;
					float imgRatio = (float)l_AuxTex.width/(float)l_AuxTex.height;
					float l_Scale;

					// Example: a target of 100x100 (ratio 1) and an image of 400x200 (ratio 2).
					// The image is wider, so scale = 100/200 = 0.5, which gives 200x100. The crop
					// below then starts at x = (200-100)/2 = 50.
					if(imgRatio > resizedRatio)
					{
						l_Scale = (float)a_ImgResizedHeight/(float)l_AuxTex.height;
					}
					else
					{
						l_Scale = (float)a_ImgResizedWidth/(float)l_AuxTex.width;
					}

					Texture2D l_Original = l_AuxTex;
					// Adding 0.5 before the int cast rounds to the nearest pixel instead of
					// truncating.
					l_AuxTex = ResizeTexture(l_AuxTex, (int)(l_Scale*l_AuxTex.width + 0.5f), (int)(l_Scale*l_AuxTex.height + 0.5f));

					l_AuxTex.Apply();
					// The texture loaded by WWW is destroyed at once, because only the resized
					// copy is used from here on.
					UnityEngine.Object.DestroyImmediate(l_Original);
					Debug.Log("Texture After Resize: " + l_AuxTex.width + "x" + l_AuxTex.height);
					l_Result = new Texture2D(a_ImgResizedWidth, a_ImgResizedHeight, TextureFormat.ARGB32, false);
					l_Result.wrapMode = TextureWrapMode.Clamp;
					// A narrower image overflows vertically, so the offset centres it on y. A
					// wider one is centred on x. Equal ratios need no offset.
					if(imgRatio < resizedRatio)
					{
						CropTexture(l_AuxTex, l_Result, 0, (l_AuxTex.height - a_ImgResizedHeight)/2);
					}
					else if(imgRatio > resizedRatio)
					{
						CropTexture(l_AuxTex, l_Result, (l_AuxTex.width - a_ImgResizedWidth)/2, 0);
					}
					else
					{
						CropTexture(l_AuxTex, l_Result, 0, 0);
					}
				}
			}
			catch (System.Exception ex)
			{
				Debug.Log("error resizing image:" + ex);
				Debug.Log("error:" + www.error);
				l_Result = null;
			}

			// The resized intermediate can go, because CropTexture has already copied its pixels
			// into l_Result.
			try
			{
				if(l_AuxTex != null)
				{
					UnityEngine.Object.DestroyImmediate(l_AuxTex);
				}
			}
			catch
			{

			}
		}

		// Runs on both success and failure; after any error l_Result is null.
		a_Callback.Invoke(l_Result);
	}

	/// <summary>
	/// Copies the a_Dst-sized window of a_Src that starts at (x0, y0), using the flat row-major
	/// arrays from GetPixels. Callers must keep x0 + a_Dst.width and y0 + a_Dst.height within
	/// a_Src, or the source index goes out of range.
	/// </summary>
	private static void CropTexture(Texture2D a_Src, Texture2D a_Dst, int x0, int y0)
	{
		Color[] pixels = a_Src.GetPixels();
		Color[] smallerPixels = a_Dst.GetPixels();
		
		for (int y = 0; y < a_Dst.height; ++y)
		{
			for (int x = 0; x < a_Dst.width; ++x)
			{
				if(x >= 0 && y >= 0)
				{
					// Example: with a_Src 200 wide, x0 = 50 and y0 = 0, destination (0,0) reads
					// source index 50 and destination (0,1) reads index 250.
					smallerPixels[x + y*a_Dst.width] = pixels[x + x0 + (y + y0)*a_Src.width];
				}
			}
		}
		
		a_Dst.SetPixels(smallerPixels);
		a_Dst.Apply();
	}

    /// <summary>
    /// Loader without cropping; its coroutine corrects the EXIF orientation and caps the size.
    /// </summary>
    public static void PickImageFromPath(string a_FullPath, PickImageFinishedDelegate a_Callback)
    {
        Main.Instance.StartCoroutine(InternalPickImageFromPath(a_FullPath, a_Callback));
    }

    /// <summary>
    /// A WWW error ends with a null callback at once. Otherwise the same file's bytes are read for
    /// EXIF data; any exception there, such as from a non-JPEG file, is swallowed and the texture
    /// stays unrotated. The result goes through VerifyMaxSize before the callback.
    /// </summary>
    private static IEnumerator InternalPickImageFromPath(string a_FullPath, PickImageFinishedDelegate a_Callback)
    {
        ResizeBigImageAtPath(a_FullPath);

        WWW www = new WWW("file://" + a_FullPath);
        yield return www;

        if (www.error != null)
        {
            Debug.LogError("Pick image failed");
            a_Callback(null);
            yield break;
        }

        Texture2D auxTex = www.texture;
        auxTex.wrapMode = TextureWrapMode.Clamp;

        try{
        	var jpgInfo = ExifReader.ReadJpeg( File.ReadAllBytes(a_FullPath), "Foo" );
	    	if(jpgInfo.Orientation != ExifOrientation.TopLeft && jpgInfo.Orientation != ExifOrientation.Undefined)
	    	{
	    		Texture2D rotatedTexture = null;
		    	
		    	// Only three orientations are mapped to rotations; other values leave
		    	// rotatedTexture null, and the texture stays as loaded.
		    	switch(jpgInfo.Orientation)
		    	{
		    		case ExifOrientation.TopRight:
		    			rotatedTexture = RotateTexture(auxTex, ROTATION.CCW90);
						break;
					case ExifOrientation.BottomLeft:
		    			rotatedTexture = RotateTexture(auxTex, ROTATION.CW90);
						break;
					case ExifOrientation.BottomRight:
		    			rotatedTexture = RotateTexture(auxTex, ROTATION.R180);
						break;
					default:break;
				}

				if(rotatedTexture != null)
				{
					rotatedTexture.wrapMode = TextureWrapMode.Clamp;
					// Destroy, unlike the DestroyImmediate used elsewhere, takes effect at the end
					// of the frame; the rotated copy replaces the source from here on.
					UnityEngine.Object.Destroy(auxTex);
					auxTex = rotatedTexture;
				}

	    	}
		}
		catch{ }
        a_Callback(VerifyMaxSize(auxTex));
    }
	
	/// <summary>
	/// Applies the same size cap to a texture the caller already holds; VerifyMaxSize may destroy
	/// original and pass a new texture to the callback.
	/// </summary>
	public static void PickImageFromExistingTexture(Texture2D original, PickImageFinishedDelegate a_Callback)
	{		
		a_Callback(VerifyMaxSize(original));
	}

    public static void SetMaxImageSize(Vector2 size)
    {
        // Each axis is kept if it is positive, otherwise it falls back to MAX_IMAGE_SIZE; for
        // example, (0, 512) gives 1024 by 512.
        maxSize = new Vector2(size.x > 0 ? size.x : MAX_IMAGE_SIZE, size.y > 0 ? size.y : MAX_IMAGE_SIZE);
    }

    public static void ResizeBigImageAtPath(string path)
    {
    }

    /// <summary>
    /// Returns the texture unchanged if it fits within maxSize. Otherwise it sets the longer side
    /// to its limit, scales the other side with integer math that rounds down, and destroys the
    /// input, so callers must use the returned texture.
    /// </summary>
    public static Texture2D VerifyMaxSize(Texture2D texture)
    {
        if (texture.width > maxSize.x || texture.height > maxSize.y)
        {
            int newWidth;
            int newHeight;

			if(texture.width > texture.height)
			{
	            newWidth = (int)maxSize.x;
	            // Example: 3000x2000 with a limit of 1024 gives newWidth 1024 and newHeight
	            // 2000*1024/3000 = 682.
	            newHeight = (texture.height)*newWidth/(texture.width);
	        }
	        else
	        {
	        	newHeight = (int)maxSize.y;
	            newWidth = (texture.width)*newHeight/(texture.height);
	        }

            Texture2D result = ResizeTexture(texture, newWidth, newHeight);
            MonoBehaviour.DestroyImmediate(texture);
            return result;
        }

        return texture;
    }
    
    /// <summary>
    /// Cancel path: reports null to the stored callback, then deletes the picked file if one was
    /// recorded; a failed delete is ignored.
    /// </summary>
    private static void EtceteraManager_imagePickerCancelled()
    {
		if (m_PickCallback != null)
        {
        	m_PickCallback(null);
        }

        if (imagePick != null)
        {
            try
            {
                //delete copied image
                File.Delete(imagePick);
            }
            catch
            {
            }

            imagePick = null;
        }
    }

    /// <summary>
    /// Records the path so that the load or cancel handler can delete the file afterwards.
    /// </summary>
    public static void EtceteraManager_imagePickerChoseImagePath(string path)
    {
        imagePick = path;
		ResizeBigImageAtPath(path);
    }

    /// <summary>
    /// Delivers the loaded texture to the stored callback, then deletes the recorded file and
    /// clears imagePick.
    /// </summary>
    private static void EtceteraManager_onImageLoaded(Texture2D texture)
    {
        if (m_PickCallback != null)
            m_PickCallback(texture);

        if (imagePick != null)
        {
            try
            {
                //delete copied image
                File.Delete(imagePick);
            }
            catch
            {
            }

            imagePick = null;
        }
    }

    /// <summary>
    /// Reports null and leaves imagePick as it is.
    /// </summary>
    private static void EtceteraManager_onImageLoadFailed(string error)
    {
        if (m_PickCallback != null)
            m_PickCallback(null);
    }
    

    public static void EtceteraManager_imagePickerChoseImage(string obj)
    {
    }

    public static void EtceteraAndroid_PromptForPhotoOrGallery(string a_Result)
    {
    }

    /// <summary>
    /// An Android picker path goes through LogoCallback, which loads the file and reports to
    /// m_PickCallback.
    /// </summary>
    public static void EtceteraAndroid_imagePickerChoseImage(string a_Path)
    {
        LogoCallback(a_Path);
    }
	
	/// <summary>
	/// Loads the file in a coroutine and hands its texture on once the WWW has finished.
	/// </summary>
	public static void LogoCallback(string a_Path)
	{
		Main.Instance.StartCoroutine(InternalLogoCallback(a_Path));
	}

	/// <summary>
	/// Hands the texture to m_PickCallback as WWW produced it, with Clamp wrapping but no rotation
	/// or size cap, then deletes the file recorded in imagePick.
	/// </summary>
	private static IEnumerator InternalLogoCallback(string a_Path)
	{
		WWW imageRequest = new WWW("file://" + a_Path);
		yield return imageRequest;
            
            if(m_PickCallback != null)
            {
            	Texture2D l_Tex = imageRequest.texture;
            	Debug.Log("Texture size:" + l_Tex.width + " height " + l_Tex.height);
            	l_Tex.wrapMode = TextureWrapMode.Clamp;
                m_PickCallback(l_Tex);
            }

            if (imagePick != null)
            {
                try
                {
                    //delete copied image
                    File.Delete(imagePick);
                }
                catch
                {
                }

                imagePick = null;
            }
        
	}

    /// <summary>
    /// iOS counterpart that receives a texture already loaded and follows the same
    /// deliver-then-delete steps.
    /// </summary>
    public static void LogoCallbackiOs(Texture2D a_Text)
    {
            
            if(m_PickCallback != null)
            {
            	
                m_PickCallback(a_Text);
            }

            if (imagePick != null)
            {
                try
                {
                    //delete copied image
                    File.Delete(imagePick);
                }
                catch
                {
                }

                imagePick = null;
            }
        
    }

	/// <summary>
	/// Directions for RotateTexture; CW90 and CCW90 swap width and height, while R180 keeps them.
	/// </summary>
	public enum ROTATION
	{
		CW90 = 0,
		CCW90 = 1,
		R180 = 2
	}

	/// <summary>
	/// Builds a new texture by moving each pixel of the flat row-major GetPixels array to its
	/// rotated position; the input texture is left alive.
	/// </summary>
	public static Texture2D RotateTexture(Texture2D tex, ROTATION rotation)
	{
		Texture2D newTex = null;
		Color[] oldPixels = tex.GetPixels();
		Color[] newPixels = new Color[oldPixels.Length];
		
		switch(rotation){
		case ROTATION.CCW90:
		case ROTATION.CW90:
			newTex = new Texture2D(tex.height, tex.width, tex.format, false);
			break;
		case ROTATION.R180:
			newTex = new Texture2D(tex.width, tex.height, tex.format, false);
			break;
		default:
			break;
		}
		
		for(int y = 0; y < tex.height; y++)
		{
			for(int x = 0; x < tex.width; x++)
			{
				int newIndexX = 0;
				int newIndexY = 0;

				Color auxPixel = oldPixels[y*tex.width + x];

				switch(rotation)
				{
					// Example: CW90 on a texture 4 wide and 2 high creates one 2 wide and 4 high,
					// and pixel (0,0) goes to (1,0), which is index 0*2+1 = 1.
					case ROTATION.CW90:
						newIndexX = tex.height - 1 - y;
						newIndexY = x;
						break;
					case ROTATION.CCW90:
						newIndexY = tex.width - 1 - x;
						newIndexX = y;
						break;
					case ROTATION.R180:
						newIndexY = tex.height - 1 - y;
						newIndexX = tex.width - 1 - x;
						break;
				}

				newPixels[newIndexY*newTex.width + newIndexX] = auxPixel;
			}
		}
		
		newTex.SetPixels(newPixels);
		newTex.Apply();
		
		return newTex;
	}
	
	/// <summary>
	/// Bilinear resize: each destination pixel maps back to source position dest * (source size /
	/// target size) and blends its four neighbours by the fractional distances. It works on an
	/// Instantiate copy of tex, which it destroys afterwards, and tex itself stays alive.
	/// </summary>
	public static Texture2D ResizeTexture(Texture2D tex, int width, int height, int algorithm = 1)
	{
		Texture2D result = new Texture2D(width, height);
		result.wrapMode = TextureWrapMode.Clamp;
		Texture2D source = MonoBehaviour.Instantiate(tex, Vector3.zero, Quaternion.identity) as Texture2D;
		
		if (1==algorithm)
		{			
		    float ratioX = (float)source.width / (float)width;
		    float ratioY = (float)source.height / (float)height;
			
			float wx;
			float wy;
			float _w1;
			float w2;
			
			int x1, x2;
			int y1, y2;
			
			Color c1 = new Color();
			Color c2 = new Color();
			Color c3 = new Color();
			Color c4 = new Color();
			
			float r;
			float g;
			float b;
			float a;
			float lower;
			float upper;
			
			for (int destX = 0; destX < width; ++destX)
		    {
		        for (int destY = 0; destY < height; ++destY)
		        {
		            // Example: a source 400 wide resized to 100 wide gives ratioX 4, so destX 3
		            // reads x1 = 12 with wx = 0. Whole-number ratios land exactly on pixels; only
		            // fractional ratios mix neighbours.
		            x1 = (int) (Mathf.Floor(destX * ratioX));
		            y1 = (int) (Mathf.Floor(destY * ratioY));
					
					// At the last column or row the neighbour falls back to the same pixel, which
					// keeps reads in bounds.
					x2 = x1 + 1;
					if (x2 >= source.width) x2 = x1;
					
					y2 = y1 + 1;
					if (y2 >= source.height) y2 = y1;
		            
		            // Get Fraction
		            wx = destX * ratioX - x1;
		            wy = destY * ratioY - y1;
		            _w1 = 1 - wx;
		            w2 = 1 - wy;
				
				   	c1 = source.GetPixel(x1, y1);
				   	c2 = source.GetPixel(x2, y1);
					c3 = source.GetPixel(x1, y2);
					c4 = source.GetPixel(x2, y2);
				   
					// Each channel is blended across x in both rows, then across y between the two
					// rows.
					lower = _w1 * c1.b + wx * c2.b;
					upper = _w1 * c3.b + wx * c4.b;
					b = w2 * lower + wy * upper;
					
					lower = _w1 * c1.g + wx * c2.g;
					upper = _w1 * c3.g + wx * c4.g;
					g = w2 * lower + wy * upper;
					
					lower = _w1 * c1.a + wx * c2.a;
					upper = _w1 * c3.a + wx * c4.a;
					a = w2 * lower + wy * upper;
					
					lower = _w1 * c1.r + wx * c2.r;
					upper = _w1 * c3.r + wx * c4.r;
					r = w2 * lower + wy * upper;
					
					result.SetPixel(destX, destY, new Color(r, g, b, a));

		        }
		    }
		    
		    result.Apply();
		    UnityEngine.Object.DestroyImmediate(source);
		}
		else
		{
			Debug.Log("not implemented");
		}
		
		return result;
	}
}
