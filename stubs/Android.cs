// Stand-in for Unity's Android JNI bridge (AndroidJavaClass, AndroidJavaObject): the few Java calls the game
// makes, answered by a stand-in device with no other apps installed.
using System;
using System.Collections.Generic;

public class AndroidJavaObject
{
    // Package names of the apps installed on the stand-in device.
    private static readonly List<string> installedPackages = new List<string>();

    private readonly string javaClass;
    private readonly string packageName;
    private readonly List<AndroidJavaObject> items;

    internal AndroidJavaObject(string javaClass, string packageName = null, List<AndroidJavaObject> items = null)
    {
        this.javaClass = javaClass;
        this.packageName = packageName;
        this.items = items;
    }

    public T Call<T>(string methodName, params object[] args)
    {
        return (T)Invoke(methodName, args);
    }

    public T Get<T>(string fieldName)
    {
        if (javaClass == "android.content.pm.PackageInfo" && fieldName == "packageName")
        {
            return (T)(object)packageName;
        }
        throw NoSuch("field", fieldName);
    }

    private object Invoke(string methodName, object[] args)
    {
        switch (javaClass + "." + methodName)
        {
            case "android.app.Activity.getPackageManager":
                return new AndroidJavaObject("android.content.pm.PackageManager");
            case "android.content.pm.PackageManager.getInstalledPackages":
                // The flags argument is ignored, and the list holds only the packages in
                // installedPackages, whereas Android's getInstalledPackages applies the flags and
                // lists every installed package.
                return new AndroidJavaObject("java.util.List", null,
                    installedPackages.ConvertAll(p => new AndroidJavaObject("android.content.pm.PackageInfo", p)));
            case "java.util.List.size":
                return items.Count;
            case "java.util.List.get":
                return items[(int)args[0]];
            default:
                throw NoSuch("method", methodName);
        }
    }

    private Exception NoSuch(string kind, string name)
    {
        return new InvalidOperationException("The stand-in device has no " + kind + " " + javaClass + "." + name);
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    private readonly string className;

    public AndroidJavaClass(string className) : base(className)
    {
        // Any class but UnityPlayer throws here, whereas Unity can wrap any class the Java runtime
        // can find.
        if (className != "com.unity3d.player.UnityPlayer")
        {
            throw new InvalidOperationException("The stand-in device has no Java class " + className);
        }
        this.className = className;
    }

    public T GetStatic<T>(string fieldName)
    {
        if (fieldName == "currentActivity")
        {
            return (T)(object)new AndroidJavaObject("android.app.Activity");
        }
        throw new InvalidOperationException("The stand-in device has no static field " + className + "." + fieldName);
    }
}
