/*
 * Once at start, asks an Android Java receiver class to schedule a repeating notification using
 * gameName and descriptionText, passing the current activity. The instance field is assigned after
 * that call.
 */
using UnityEngine;

public class LocalNotification : MonoBehaviour
{
    public static LocalNotification instance;
    public string gameName;
    public string descriptionText;

    void Start()
    {
        SetNotificationWithRepeat();
        instance = this;
    }

	public void SetNotificationWithRepeat()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // An instance of the receiver is created, but only a static method is called on it.
        AndroidJavaObject alarmReceiver = new AndroidJavaObject("com.myawesomenotifications.AlarmReceiver");

        alarmReceiver.CallStatic("setNotificationWithThreeDayRepetition", gameName, descriptionText, activity);
    }

}
