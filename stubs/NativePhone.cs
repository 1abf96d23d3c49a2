// Stand-ins for the phone's share sheet (the Prime31 Etcetera plug-in) and its toast (an Android
// toast plug-in): each logs what it was given.
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static void shareWithNativeShareIntent (string text, string subject, string chooserTitle, string imagePath)
		{
			Debug.Log("share \"" + subject + "\": " + text + " [" + imagePath + "]");
		}
	}
}

public static class AndroidToast
{
	public static void ShowToastNotification (string message) => Debug.Log("toast: " + message);
}
