// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass) and the Android OS behind it:
// a few plain Java objects that keep their class name, strings and extras; startActivity prints the
// intent it gets; no app is installed unless a test puts its package in InstalledPackages. Any other
// method or field throws, as a missing Java method would. Dispose releases nothing: no Java reference is held.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        // The last intent handed to startActivity (a chooser keeps its target in Extras), for tests.
        public static AndroidJavaObject LastStartedIntent;

        // The packages of the apps on the device (none, unless a test installs one).
        public static readonly HashSet<string> InstalledPackages = new HashSet<string>();

        static readonly AndroidJavaObject activity = new AndroidJavaObject(true, "com.unity3d.player.UnityPlayerActivity", null);

        public string ClassName { get; }
        public string Value { get; private set; }   // a File's path, a Uri's text, a Locale's name, a launch intent's package
        public string Action { get; private set; }
        public string Type { get; private set; }
        public readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className.Replace('/', '.');
            if (ClassName == "java.io.File" && args.Length == 1 && args[0] is string path) Value = path;
            else if (ClassName == "android.content.Intent" && args.Length == 0) { }
            else throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + ClassName + " taking " + args.Length + " argument(s)");
        }

        private protected AndroidJavaObject(bool made, string className, string value)
        {
            ClassName = className.Replace('/', '.');
            Value = value;
        }

        static AndroidJavaObject Intent(string action)
        {
            return new AndroidJavaObject(true, "android.content.Intent", null) { Action = action };
        }

        public void Call(string methodName, params object[] args) { Invoke(false, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(false, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(true, methodName, args); }

        public void Dispose() { }

        public T GetStatic<T>(string fieldName)
        {
            switch (ClassName + "." + fieldName)
            {
                case "android.content.Intent.ACTION_SEND": return (T)(object)"android.intent.action.SEND";
                case "android.content.Intent.EXTRA_TEXT": return (T)(object)"android.intent.extra.TEXT";
                case "android.content.Intent.EXTRA_STREAM": return (T)(object)"android.intent.extra.STREAM";
                case "com.unity3d.player.UnityPlayer.currentActivity": return (T)(object)activity;
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field '" + fieldName + "' in class " + ClassName);
        }

        object Invoke(bool isStatic, string methodName, object[] args)
        {
            // Methods are matched here by name and argument count only, so the arguments' types
            // are never checked; Unity picks the Java overload by the arguments' types and throws
            // when none matches.
            string key = (isStatic ? "static " : "") + ClassName + "." + methodName + "/" + args.Length;
            switch (key)
            {
                case "android.content.Intent.setAction/1": Action = (string)args[0]; return this;
                case "android.content.Intent.setType/1": Type = (string)args[0]; return this;
                case "android.content.Intent.putExtra/2": Extras[(string)args[0]] = args[1]; return this;
                case "static android.content.Intent.createChooser/2":
                    AndroidJavaObject chooser = Intent("android.intent.action.CHOOSER");
                    chooser.Extras["android.intent.extra.INTENT"] = args[0];
                    chooser.Extras["android.intent.extra.TITLE"] = args[1];
                    return chooser;
                case "static android.net.Uri.fromFile/1": return new AndroidJavaObject(true, "android.net.Uri", "file://" + ((AndroidJavaObject)args[0]).Value);
                case "static java.util.Locale.getDefault/0": return new AndroidJavaObject(true, "java.util.Locale", Localization.SystemLanguage.Current());
                case "java.util.Locale.toString/0": return Value;
                case "com.unity3d.player.UnityPlayerActivity.getPackageManager/0": return new AndroidJavaObject(true, "android.content.pm.PackageManager", null);
                case "android.content.pm.PackageManager.getLaunchIntentForPackage/1":
                    if (!InstalledPackages.Contains((string)args[0])) return null;
                    AndroidJavaObject launch = Intent("android.intent.action.MAIN");
                    launch.Value = (string)args[0];
                    return launch;
                case "com.unity3d.player.UnityPlayerActivity.startActivity/1":
                    LastStartedIntent = (AndroidJavaObject)args[0];
                    Console.WriteLine("startActivity: " + LastStartedIntent.Describe());
                    return null;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method '" + methodName
                + "' taking " + args.Length + " argument(s) in class " + ClassName);
        }

        // "action=... type=... text=... stream=..." (a nested intent in braces).
        string Describe()
        {
            IEnumerable<string> parts = new[] { "action=" + Action, Type == null ? null : "type=" + Type }
                .Concat(Extras.Select(e => e.Key.Substring(e.Key.LastIndexOf('.') + 1).ToLowerInvariant() + "="
                    + (e.Value is AndroidJavaObject o ? (o.ClassName == "android.content.Intent" ? "{" + o.Describe() + "}" : o.Value) : e.Value)));
            return string.Join(" ", parts.Where(p => p != null));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Any class name is accepted in this stub, unlike Unity, which throws an
        /// AndroidJavaException when the Java class cannot be found.
        /// </summary>
        public AndroidJavaClass(string className) : base(true, className, null) { }
    }
}
