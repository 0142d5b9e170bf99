/*
 * Opens store pages for rating or for more apps, or shares a store link through an Android text
 * share intent, depending on the chosen store. Start must have run before any button handler,
 * since it fills the identifier and company name they use.
 */
using UnityEngine;

public class RateMe : MonoBehaviour
{
    /// <summary>
    /// Values are 0, 1 and 2; App_Store has no branch below, so it opens nothing and shares an
    /// empty body.
    /// </summary>
    public enum SelectStore { Google_Play, Amazon_Store, App_Store = 2 };

    private string bundleIdentifier;
    private string emailSubject;
    private string channelName;

    public static RateMe instance;
    public SelectStore Store;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        bundleIdentifier = Application.identifier;
        channelName = Application.companyName;
    }

    public void OnButton_Rate()
    {
        if (Store == SelectStore.Google_Play)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleIdentifier);
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier);
        }
    }

    public void OnButton_MoreApps()
    {
        // Spaces become plus signs for the URL query; the result is stored back, and later calls
        // find no spaces left.
        channelName = channelName.Replace(" ", "+");
        if (Store == SelectStore.Google_Play)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=" + channelName);
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            // The Amazon page is keyed by this app's identifier, not by the company name.
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier + "&showAll=1");
        }
    }

    public void OnButton_Share()
    {
        string subject = Application.productName;
        string body = string.Empty;

        if (Store == SelectStore.Google_Play)
        {
            body = "https://play.google.com/store/apps/details?id=" + bundleIdentifier;
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            body = "http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier;
        }

        // A plain text intent carrying the product name as subject and the store link as text.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
        // The Java references are released after startActivity has been called with the intent.
        currentActivity.Dispose();
        UnityPlayer.Dispose();
        intentObject.Dispose();
        intentClass.Dispose();
    }
}
