// Stand-in for the NativeShare plug-in: there is no share sheet here, so Share prints what would
// be shared to standard output and writes it to the log.
using System;
using UnityEngine;

public static class NativeShare
{
    public static void Share(string Body, string FilePath = null, string Url = null, string Subject = "", string MimeType = "text/html")
    {
        string Text = $"[NativeShare] subject=\"{Subject}\" body=\"{Body}\" url=\"{Url}\" file=\"{FilePath}\" type=\"{MimeType}\"";
        Console.WriteLine(Text);
        Debug.Log(Text);
    }
}
