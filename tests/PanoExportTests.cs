using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The 360° image export, started as the save dialog's answer reaches the export dialog. The board
// stays in the 2D view: in 3D the export asks Board3DManager, whose 3D view prefab is editor content.
public class PanoExportTests
{
    // The busy overlay under a_UI, with UIMaster; gives the objects it made outside a_UI.
    internal static GameObject[] NewBusyOverlay(GameObject a_UI)
    {
        ActivityIndicator indicator = new GameObject("ActivityIndicator").AddComponent<ActivityIndicator>();
        indicator.transform.parent = a_UI.transform;
        indicator.uiBlocker = new GameObject("Blocker");
        indicator.background = new GameObject("Background");
        indicator.spinner = new GameObject("Spinner").transform;
        indicator.text = new GameObject("Text").AddComponent<Text>();
        UIMaster master = a_UI.AddComponent<UIMaster>();
        master.activityBlocker = new GameObject("ActivityBlocker");
        return new[] { indicator.uiBlocker, indicator.background, indicator.spinner.gameObject, indicator.text.gameObject, master.activityBlocker };
    }

    [Fact]
    public void Image360IsAJpegWhoseSecondSegmentMarksItAsAPanorama()
    {
        DravatiaManager.Initialize(0);
        // The scene objects the export uses: the 3D view's cameras, the busy overlay and Main, which runs its coroutine.
        GameObject cameras = new GameObject("Cameras"), ui = new GameObject("UIMaster"), dialog = new GameObject("ExportDialog");
        new GameObject("Camera").AddComponent<Camera>().transform.parent = cameras.transform;
        Board3DManager.camerasParent = cameras.transform;
        GameObject[] overlay = NewBusyOverlay(ui);
        Main main = new GameObject("Main").AddComponent<Main>();
        // Its Start is the program's start, not this job; its coroutines still run.
        main.enabled = false;
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");

        dialog.AddComponent<ExportDialog>().StandaloneExportImage360(path);
        // The export renders and writes one frame after it starts.
        PlayerLoop.Run(1);
        byte[] file = File.ReadAllBytes(path);
        int length = file[4] << 8 | file[5];
        string segment = Encoding.UTF8.GetString(file, 6, length - 2);
        using (Bitmap image = new Bitmap(path))
        {
            Assert.Equal(2 * image.Height, image.Width);
        }
        File.Delete(path);
        Board3DManager.camerasParent = null;
        foreach (GameObject o in new[] { cameras, ui, dialog, main.gameObject }.Concat(overlay))
            UnityEngine.Object.DestroyImmediate(o);

        Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, 0xE1 }, file.Take(4));
        Assert.StartsWith("http://ns.adobe.com/xap/1.0/\0", segment);
        Assert.Contains("<GPano:ProjectionType>equirectangular</GPano:ProjectionType>", segment);
        Assert.Equal(0xFF, file[4 + length]);
    }
}
