/*
 * Builds a scrollable gallery from every file in a folder on the device's external storage, newest
 * first. Each file gets one button instance and a coroutine that loads the file into that button's
 * sprite. Clicking a button opens a preview panel and records its index, which ShareImg later uses
 * to send that file through an Android share intent. The file list and the button list are filled
 * in the same order, so one index identifies the same photo in both.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class GalleryManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null until this component's Start has run.
    /// </summary>
    public static GalleryManager instance;

    public Transform content;
    public GameObject imagePrefab;

    public GameObject previewPanel;
    public GameObject selectedImage;

    /// <summary>
    /// Fraction of the screen size cut out as each thumbnail sprite; see LoadImageFromPath.
    /// </summary>
    public float scaleFactor;

	private string imageToSharePath;
	private Texture2D tex;
	/// <summary>
	/// Newest first; its index matches the index into instancesList.
	/// </summary>
	private List<FileInfo> sortedFiles;
    private List<GameObject> instancesList = new List<GameObject>();

    private GameObject btnInstance;
    private Sprite[] buttonSprites;

    //folder location
    private string myFolderLocation;
    /// <summary>
    /// Index set by PreviewImage; it stays 0 until a preview is opened, so ShareImg would then
    /// share the newest file.
    /// </summary>
    private int selectedImg;

    private void Start()
    {
        myFolderLocation = "/mnt/sdcard/DCIM/" + Application.productName + "/";

        instance = this;
        LoadImagesToGallery();
	}

    public void LoadImagesToGallery()
    {
        // Made here when no photo was saved yet, so the gallery opens empty.
        Directory.CreateDirectory(myFolderLocation);
        DirectoryInfo dir = new DirectoryInfo(myFolderLocation);
        // OrderBy sorts oldest first and Reverse flips it, so index 0 is the most recently written
        // file.
        sortedFiles = dir.GetFiles().OrderBy(f => f.LastWriteTime).Reverse().ToList();

        buttonSprites = new Sprite[sortedFiles.Count];
        for (int i = 0; i < sortedFiles.Count; i++)
        {
            // The lambda and coroutine need their own copy of i; a captured for-loop variable
            // would be the final value for every button.
            int j = i;
            btnInstance = Instantiate(imagePrefab, content);
            instancesList.Add(btnInstance);
            btnInstance.transform.localScale = Vector3.one;

            if (btnInstance.GetComponent<Image>() != null)
            {
                StartCoroutine(LoadImageFromPath(j));

                btnInstance.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PreviewImage(j);
                });
            }
        }
    }

    void PreviewImage(int i)
    {
        selectedImg = i;
        selectedImage.GetComponent<Image>().sprite = instancesList[i].GetComponent<Image>().sprite;
        previewPanel.SetActive(true);

        // The full path of the previewed file; ShareImg reads the path again from sortedFiles
        // rather than from this field.
        imageToSharePath = sortedFiles[i].FullName;
    }

    // Share selected image
    public void ShareImg()
    {
        string MyFilePath = sortedFiles[selectedImg].FullName;

        Debug.Log("Path: " + MyFilePath);

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        //create image URI to add it to the intent
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", MyFilePath);
        //construct imageURI
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        //create intent
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), Const.SHARE_IMAGE_SUBJECT);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), sortedFiles[selectedImg].Name);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), Const.SHARE_IMAGE_TEXT);


        bool fileExist = fileObject.Call<bool>("exists");

        Debug.Log("File exist : " + fileExist);

        // The stream extra is attached only when the file still exists, so a deleted file is
        // shared as text only.
        if (fileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        // The chooser lets the user pick the target app, titled with the product name.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, Application.productName);
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", jChooser);
    }

    /// <summary>
    /// Loads one file through a file URL and sets it as the sprite of the button with the same
    /// index.
    /// </summary>
    IEnumerator LoadImageFromPath(int imgNum)
    {
        string path = MakePath(sortedFiles[imgNum].FullName);
        WWW www = new WWW(path);

        yield return www;
        if (www != null)
        {
            // The sprite below takes a rect from the bottom-left corner sized Screen times
            // scaleFactor; for example a 1080 by 1920 screen and a factor of 0.5 give a 540 by 960
            // rect at 100 pixels per unit.
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.filterMode = FilterMode.Point;
            www.LoadImageIntoTexture(texture);
            texture.Compress(false);
            texture.Apply();
            //load the Image in Sprite format
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, Screen.width * scaleFactor, Screen.height * scaleFactor), new Vector2(0, 0), 100);
            instancesList[imgNum].GetComponent<Image>().sprite = sp;

            texture = null;
            www = null;
        }

        // Runs when the coroutine for the last index finishes, to free memory from the textures
        // loaded so far.
        if (imgNum == sortedFiles.Count - 1)
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }

    public static string MakePath(string filePath)
    {
        return "file://" + filePath;
    }
}
