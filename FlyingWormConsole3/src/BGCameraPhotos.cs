/*
 * Saves a screenshot when the P key is pressed. camera1 is rendered once into an offscreen
 * 1920x1080 texture. The pixels are read back and written as a PNG-encoded file named by the local
 * time. The returned texture is then destroyed, so only the file on disk remains.
 */
using UnityEngine;
using System.IO;
public class BGCameraPhotos :Singleton<BGCameraPhotos>
{
    public Camera camera1;

    // Update is called once per frame
    void Update ()
    {
	    // GetKeyDown is true only in the frame the key goes down, so holding P saves a single
	    // picture.
	    if (Input.GetKeyDown(KeyCode.P))
        {
            SavePhote();
        }
	}

    public void SavePhote()
    {
        int width = Screen.width;
        int height = Screen.height;

        // The capture size is fixed at 1920x1080 whatever the screen size is. The texture is
        // destroyed right after the file is written.
        Texture2D tex1 = CaptureCamera(camera1, new Rect(0, 0, 1920, 1080));   
        Destroy(tex1);
 
    }

    private Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        // The depth-buffer argument is 0, so the render texture has no depth buffer.
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
        camera.targetTexture = rt;
        camera.Render();
        // ReadPixels reads from RenderTexture.active, so the camera's target has to be made active
        // before the copy.
        RenderTexture.active = rt;

        // *** Conversion to pictures
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // Apply uploads the copied pixels to the GPU texture.
        screenShot.ReadPixels(rect, 0, 0);            // Read the picture replacement from RenderTexture.active
        screenShot.Apply();

        // Take a picture, maybe in other places will use it.
        camera.targetTexture = null;
        // Resetting both the camera target and the active texture before destroying rt keeps
        // nothing pointing at the released texture.
        RenderTexture.active = null; // added to avoid errors
        GameObject.Destroy(rt);

        // The bytes are PNG encoded whatever extension the name carries.
        byte[] bytes = screenShot.EncodeToPNG();

        //time
        string filename = string.Format("IMG_{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}.jpg",
                                    System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day,
                                    System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);

        // The name has second resolution: month 3 pads to 03, hour 9 to 09. Two captures in the
        // same second overwrite each other. File.WriteAllBytes throws if the directory does not
        // exist.
        string path = "D:/PHOTO/" + filename + ".png";

        System.IO.File.WriteAllBytes(path, bytes);
        Debug.Log(string.Format("截屏了一张照片: {0}", path));

        return screenShot;
    }
}
