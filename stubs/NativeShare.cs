// Stand-in for the NativeShare plugin (the device's share sheet): logs what would be shared.
using System.IO;
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public void Share(string text, string file, string url, string subject)
    {
        string fileState = string.IsNullOrEmpty(file) ? "none" : file + (File.Exists(file) ? " (exists)" : " (missing)");
        Debug.Log("NativeShare: would share text \"" + text + "\", file " + fileState
            + ", url \"" + url + "\", subject \"" + subject + "\"");
    }
}
