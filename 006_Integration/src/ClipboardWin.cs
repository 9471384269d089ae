/*
 * Moves images and text between the Windows clipboard and Unity textures. Copying exports the
 * board in a coroutine, then ScreenshotCreated encodes the texture to JPEG and places it on the
 * clipboard as a System.Drawing image. Pasting runs a coroutine that first checks for an image or
 * text. An image is read either as raw DIB bytes through Win32 calls, which are unpacked into a
 * texture, or as a Forms bitmap re-encoded to JPEG; text is added to the board. Both coroutines
 * run on Main.Instance and show the activity indicator around the slow work.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using UnityEngine;

public class ClipboardWin
{
    [DllImport("__Internal")]
    private static extern int _copyImageToClipboard(Byte[] a_ImageBuffer, uint a_BufferLength);
    [DllImport("__Internal")]
    private static extern int _getImageFromClipboard(out IntPtr imageDate);

    /// <summary>
    /// Win32 clipboard calls used by GetDIBFromClipboard: the clipboard is opened with no owner
    /// window, read, and has to be closed again before other programs can open it.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool OpenClipboard(IntPtr hWndNewOwner);
    [DllImport("user32.dll")]
    private static extern IntPtr GetClipboardData(uint uFormat);
    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool CloseClipboard();
    [DllImport("user32.dll")]
    private static extern bool EmptyClipboard();

    [DllImport("gdi32.dll")]
    private static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);
    [DllImport("gdi32.dll")]
    private static extern bool DeleteEnhMetaFile(IntPtr hemf);

    /// <summary>
    /// GlobalSize gives the byte length of the clipboard's memory block and GlobalLock gives a
    /// pointer to its first byte; GetDIBFromClipboard copies exactly that many bytes.
    /// </summary>
    [DllImport("kernel32.dll")]
    public static extern UIntPtr GlobalSize(IntPtr handle);
    [DllImport("kernel32.dll")]
    public static extern IntPtr GlobalLock(IntPtr hMem);

    public static void CopyToClipboard(Texture2D texture)
    {
        // The texture is JPEG-encoded at quality 90 so System.Drawing can decode it into an Image;
        // JPEG carries no alpha, so transparency is lost here.
        byte[] data = texture.EncodeToJPG(90);
        Stream s = new MemoryStream();
        s.Write(data, 0, data.Length);
        s.Position = 0;
        Image image = Image.FromStream(s);
        LogUtils.Log("Image Copy: " + image.Width + " x " + image.Height);
        Clipboard.SetImage(image);
        // The stream is closed only after SetImage, because an Image loaded with FromStream needs
        // its stream to stay open while it is used.
        s.Close();
        s.Dispose();
    }

    /// <summary>
    /// Reads the raw CF_DIB (format 8) block. It returns null when no DIB is present. The clipboard
    /// is closed again on every path.
    /// </summary>
    public static byte[] GetDIBFromClipboard()
    {
        OpenClipboard(IntPtr.Zero);
        try
        {
            IntPtr hMem = GetClipboardData(8);
            if (hMem != IntPtr.Zero)
            {
                UIntPtr siz = GlobalSize(hMem);
                IntPtr ptr = GlobalLock(hMem);
                byte[] d = new byte[(ulong)siz];
                Marshal.Copy(ptr, d, 0, (int)(ulong)siz);
                return d;
            }
            return null;
        }
        finally
        {
            CloseClipboard();
        }
    }

    /// <summary>
    /// Unpacks a CF_DIB block into a texture. Width, height and bit count are read from the header
    /// as 16-bit values, and pixels are expected to start right after a 40-byte header. Rows are
    /// padded to 4 bytes: for w=3 at 24 bits a row holds 9 pixel bytes plus 3 pad bytes (hline 12),
    /// and only the 9 (hbytes) are copied, so the output is tightly packed. Rows keep their stored
    /// order.
    /// </summary>
    public static Texture2D GetTextureFromDIB(byte[] data)
    {
        byte[] d = data;
        int w = BitConverter.ToUInt16(d, 4);
        int h = BitConverter.ToUInt16(d, 8);
        int b = BitConverter.ToUInt16(d, 14);
        int offset = 40;
        byte[] ret = new byte[w * h * b / 8];
        int hmod = (w * b / 8) % 4;
        if (hmod != 0)
            hmod = 4 - hmod;    // pad bytes at end of row
        int hline = (w * b / 8) + hmod;
        int hbytes = (w * b / 8);
        for (int y = 0; y < h; y++)
        {
            // Swaps the first and third byte of each 24-bit pixel so the DIB's BGR order matches
            // RGB24; this edits the caller's array in place.
            if (b == 24)        // for some reason the original color order is not respected in 24-bit data
                for (int x = 0; x < w; x++)
                {
                    byte t = d[offset + (y * hline) + (x * 3)];
                    d[offset + (y * hline) + (x * 3)] = d[offset + (y * hline) + (x * 3) + 2];
                    d[offset + (y * hline) + (x * 3) + 2] = t;
                }
            Array.Copy(d, offset + (y * hline), ret, (y * hbytes), hbytes);
        }
        // Any bit count other than 24 is loaded as BGRA32; 32-bit rows never need padding, because
        // w*4 is always a multiple of 4.
        Texture2D t2d = new Texture2D(w, h, (b == 24 ? TextureFormat.RGB24 : TextureFormat.BGRA32), false);
        t2d.LoadRawTextureData(ret);
        t2d.Apply();
        return t2d;
    }

    /// <summary>
    /// The raw DIB route is preferred, and the Forms bitmap is used only when no DIB format is
    /// offered. If a DIB is announced but cannot be read, the result is null. Exceptions are logged
    /// and also give null.
    /// </summary>
    public static Texture2D RetrieveFromClipboard()
    {
        try
        {
            if (Clipboard.ContainsData(DataFormats.Dib))
            {
                byte[] dib = GetDIBFromClipboard();
                if (dib != null)
                {
                    return GetTextureFromDIB(dib);
                }
            }
            else if (Clipboard.ContainsData(DataFormats.Bitmap))
            {
                Image img = Clipboard.GetImage();
                MemoryStream streamObject = new MemoryStream();
                // The bitmap is round-tripped through JPEG because Texture2D.LoadImage takes
                // encoded image bytes; LoadImage then resizes the texture to the decoded size.
                img.Save(streamObject, System.Drawing.Imaging.ImageFormat.Jpeg);
                LogUtils.Log("Image paste: " + img.Width + " x " + img.Height);
                streamObject.Position = 0;
                Texture2D tex = new Texture2D(img.Width, img.Height, TextureFormat.RGB24, false);
                tex.LoadImage(streamObject.ToArray());
                streamObject.Close();
                streamObject.Dispose();
                return tex;
            }
        }
        catch (Exception e)
        {
            LogUtils.Log("Paste: " + e.Message);
        }
        return null;
    }

    /// <summary>
    /// What the paste routine found: NONE when the clipboard holds neither an image nor text, or
    /// when probing it threw.
    /// </summary>
    enum CLIPBOARD_TYPE { IMAGE, TEXT, NONE }
    public static void ControlV()   // Paste
    {
        Main.Instance.StartCoroutine(TryGettingClipboardAndCreatingItemRoutine());
    }

    public static void ControlC()   // Copy (from whiteboard)
    {
        Main.Instance.StartCoroutine(TryCopyingImageToClipboard());
    }

    /// <summary>
    /// Shows the activity indicator and waits one frame so it appears. It then waits on the board
    /// export, which is given ScreenshotCreated as its callback, and hides the indicator
    /// afterwards.
    /// </summary>
    public static IEnumerator TryCopyingImageToClipboard()
    {
        BoardManager.ShowActivity();
        yield return 0;
        yield return BoardExportManager.StandaloneExportImage(ScreenshotCreated, true);
        BoardManager.ShowActivity(false);
    }
    public static void ScreenshotCreated(Texture2D texture)
    {
        try
        {
            if (texture != null)
            {
                CopyToClipboard(texture);
            }
        }
        catch (Exception e)
        {
            LogUtils.Log(e.Message);
        }
    }

    private uint CF_DIB = 8;
    public static IEnumerator TryGettingClipboardAndCreatingItemRoutine()
    {
        CLIPBOARD_TYPE _type = CLIPBOARD_TYPE.NONE;
        // The clipboard is probed inside try/catch and the result is kept in _type, because C#
        // forbids yield inside a try block that has a catch; the yields come afterwards. An image
        // takes priority over text.
        try
        {
            if (Clipboard.ContainsImage())
            {
                _type = CLIPBOARD_TYPE.IMAGE;
            }
            else if (Clipboard.ContainsText())
            {
                _type = CLIPBOARD_TYPE.TEXT;
            }
        }
        catch (Exception e)
        {
            LogUtils.Log(e.Message);
        }

        if (_type == CLIPBOARD_TYPE.IMAGE)
        {
            BoardManager.ShowActivity();
            // Waits one frame so the activity indicator is drawn before the blocking clipboard
            // read.
            yield return 0;
            Texture2D image = RetrieveFromClipboard();
            if (image != null)
            {
                ImagePicker.PickImageFromExistingTexture(image, DialogController.Instance.createItemDialog.TexturePicked);
            }
            BoardManager.ShowActivity(false);
        }
        else if (_type == CLIPBOARD_TYPE.TEXT)
        {
            try
            {
                // Errors while reading or adding the text are ignored.
                BoardManager.AddText(Clipboard.GetText());
            }
            catch { }
        }
    }
}
