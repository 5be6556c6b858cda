// Stand-in for the iOS Native plugin (ISN_/SA_ classes): no iOS here; a Twitter post is printed and
// succeeds, a screenshot is a blank screen-sized texture (there is no renderer).
using System;
using UnityEngine;

public abstract class SA_Singleton<T> where T : class, new()
{
    static T instance;
    public static T Instance => instance ??= new T();
}

public abstract class ISN_Singleton<T> where T : class, new()
{
    static T instance;
    public static T Instance => instance ??= new T();
}

public class ISN_Result
{
    public bool IsSucceeded { get; }
    public ISN_Result(bool succeeded) { IsSucceeded = succeeded; }
}

public class IOSSocialManager : ISN_Singleton<IOSSocialManager>
{
    public static event Action<ISN_Result> OnTwitterPostResult;

    public void TwitterPost(string text, string imagePath)
    {
        Console.WriteLine("Twitter post: " + text + (string.IsNullOrEmpty(imagePath) ? "" : " [image: " + imagePath + "]"));
        OnTwitterPostResult?.Invoke(new ISN_Result(true));
    }
}

public class SA_ScreenShotMaker : SA_Singleton<SA_ScreenShotMaker>
{
    public event Action<Texture2D> OnScreenshotReady;

    // Hands a new blank Screen.width x Screen.height texture to OnScreenshotReady (the argument is not used).
    public void GetScreenshot(Texture2D previous)
    {
        OnScreenshotReady?.Invoke(new Texture2D(Screen.width, Screen.height));
    }
}
