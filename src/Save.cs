/*
 * Captures the main camera view as a PNG in a DCIM folder named after the product, registers it
 * with the Android media store, and can then share it. SaveImg and ShareImage both go through
 * TakeSnap, which hides ObjectsToDisable and starts two coroutines side by side: the flash
 * sequence and TakePhoto. TakePhoto writes the file and sets myScreenshotLocation and
 * screenShotName. SaveAndShare reads those two fields after a fixed wait, so sharing depends on
 * the capture finishing before that wait ends.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Save : MonoBehaviour
{
    public Button CrossBtn;

    [Space] public Transform MainCamera;
    public GameObject FlashLight;
    public GameObject[] ObjectsToDisable;

    private Camera mainCamera;
    private RenderTexture renderTex;
    private Texture2D screenshot;
    private Texture2D LoadScreenshot;
    private string fileName;
    private string myScreenshotLocation;
    private string myFolderLocation;
    private string screenShotName;
    /// <summary>
    /// These are read once when the component is created, so the capture uses the screen size at
    /// that moment and ignores later resolution or orientation changes.
    /// </summary>
    private int width = Screen.width;
    private int height = Screen.height;

    private void Awake()
    {
        // This is a fixed external storage path, and TakePhoto creates the folder on the first
        // save.
        myFolderLocation = "/mnt/sdcard/DCIM/" + Application.productName + "/";
        if (CrossBtn != null)
        {
            AdvertisementManager.instance.SetCrossPromoButton(CrossBtn);
        }
    }

    public void SaveImg()
    {
        TakeSnap();
    }

    private void TakeSnap()
    {
        foreach (GameObject myGameObject in ObjectsToDisable)
        {
            // The cross-promo button is hidden inside the loop, so if ObjectsToDisable is empty it
            // stays visible in the capture.
            if (CrossBtn != null)
            {
                CrossBtn.gameObject.SetActive(false);
            }
            myGameObject.SetActive(false);
        }

        StartCoroutine(PhotoOn(0.3f));
        StartCoroutine(TakePhoto());
    }

    /// <summary>
    /// With 0.3 s, the flash turns on at 0.15 s and shutter clip 20 plays at 0.3 s. PhotoOff then
    /// restores the objects 0.3 s later, 0.6 s after the tap.
    /// </summary>
    private IEnumerator PhotoOn(float timer)
    {
        yield return new WaitForSeconds(timer / 2);

        FlashLight.SetActive(true);

        yield return new WaitForSeconds(timer / 2);
        SoundManager.instance.PlayOneShoot(20);
        StartCoroutine(PhotoOff(0.3f));
    }

    /// <summary>
    /// Only ObjectsToDisable and the flash are switched back here.
    /// </summary>
    private IEnumerator PhotoOff(float timer)
    {
        yield return new WaitForSeconds(timer);
        foreach (GameObject myGameObject in ObjectsToDisable)
        {
            myGameObject.SetActive(true);
        }

        FlashLight.SetActive(false);
    }

    /// <summary>
    /// Gets the device API level by reading the static SDK_INT field of android.os.Build.VERSION
    /// through JNI.
    /// </summary>
    public int ApiLvl()
    {
        IntPtr versionClass = AndroidJNI.FindClass("android/os/Build$VERSION");
        IntPtr sdkField = AndroidJNI.GetStaticFieldID(versionClass, "SDK_INT", "I");
        return AndroidJNI.GetStaticIntField(versionClass, sdkField);
    }

    private IEnumerator TakePhoto()
    {
        // Waiting for the end of the frame lets the SetActive(false) calls from TakeSnap take
        // effect before rendering, and ReadPixels needs a finished frame. The capture therefore
        // happens before the flash appears at 0.15 s.
        yield return new WaitForEndOfFrame();

        mainCamera = Camera.main;
        // The camera renders off-screen into a temporary texture with a 24-bit depth buffer, and
        // making it the active render texture is what ReadPixels reads from.
        renderTex = new RenderTexture(width, height, 24);
        mainCamera.targetTexture = renderTex;
        RenderTexture.active = renderTex;
        mainCamera.Render();

        screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenshot.Apply();
        // Both targets are cleared before the render texture is destroyed, so the camera goes back
        // to drawing on screen.
        RenderTexture.active = null;
        mainCamera.targetTexture = null;
        Destroy(renderTex);
        if (!Directory.Exists(myFolderLocation))
        {
            Directory.CreateDirectory(myFolderLocation);
        }

        // The timestamp only has one-second resolution, so two saves within the same second get
        // the same name and the second write replaces the first.
        screenShotName = Application.productName + " " + DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png";
        myScreenshotLocation = myFolderLocation + screenShotName;

        System.IO.File.WriteAllBytes(myScreenshotLocation, screenshot.EncodeToPNG());
        Destroy(screenshot);

        // From API 19 the file is registered with MediaScannerConnection.scanFile. Older versions
        // get a MEDIA_MOUNTED broadcast with a file URI so the gallery rescans.
        if (ApiLvl() >= 19)
        {
            using (var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (var currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (var context = currentActivity.Call<AndroidJavaObject>("getApplicationContext"))
                    {
                        using (var Scanner = new AndroidJavaClass("android.media.MediaScannerConnection"))
                        {
                            using (var Environment = new AndroidJavaClass("android.os.Environment"))
                            {
                                using (var StorageDirectory =
                                    Environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
                                {
                                    Scanner.CallStatic("scanFile", context,
                                        new[] { myScreenshotLocation }, null, null);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject objActivity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass jcUri = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent",
                new object[]
                {
                    "android.intent.action.MEDIA_MOUNTED", jcUri.CallStatic<AndroidJavaObject>("parse",
                        "file://" + myScreenshotLocation)
                });
            objActivity.Call("sendBroadcast", objIntent);
        }
    }

    public void ShareImage()
    {
        StartCoroutine(SaveAndShare());
    }

    /// <summary>
    /// The 0.6 s wait matches the end of the flash sequence. By then TakePhoto, which runs at the
    /// end of the first frame, has written the file and set myScreenshotLocation.
    /// </summary>
    private IEnumerator SaveAndShare()
    {
        TakeSnap();
        yield return new WaitForSeconds(0.6f);
        string path = myScreenshotLocation;
       
        Debug.Log("Path: " + path);
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"),
            Const.SHARE_IMAGE_SUBJECT);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), screenShotName);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),
            Const.SHARE_IMAGE_TEXT);

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        bool fileExist = fileObject.Call<bool>("exists");
        Debug.Log("File exist : " + fileExist);

        // If the file is missing, the share sheet still opens with subject, title and text, but no
        // image attached.
        if (fileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        // The chooser is titled with the product name and launched from Unity's current activity.
        AndroidJavaObject intentChooserObject =
            intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, Application.productName);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentChooserObject);
    }
}
