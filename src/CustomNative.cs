using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class CustomNative
{
    #if UNITY_IPHONE
[DllImport("__Internal")]
public static extern bool CheckURLScheme(string bundle);
    #endif

    #if UNITY_ANDROID && !UNITY_EDITOR
	public static bool CheckURLScheme(string bundle)
	{
		bool installed = false;
		var cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
		var packageManager = obj.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject appIntent = null;
		try
		{
			appIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundle);
			installed = appIntent != null;
		}
		catch (System.Exception)
		{}

		return installed;
	}

	public static string GetLocale()
	{
		string val = "en-US";
		var locale = new AndroidJavaClass("java/util/Locale").CallStatic<AndroidJavaObject>("getDefault");
		val = locale.Call<string>("toString");
		return val;
	}
	#endif
}
