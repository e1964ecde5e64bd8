using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GenieAPIUtils
{
    public static string BaseUrl
    {
        get
        {
            return AppConfig.ServiceUrl;
        }
    }

    public static UnityWebRequest ApiRequest(string path)
    {
        //add the leading and trailing slash if they are not present
        if (path.Substring(0, 1) != "/")
            path = "/" + path;
        if (path.Substring(path.Length - 1, 1) != "/")
            path = path + "/";

        return UnityWebRequest.Get(BaseUrl + path);
    }

    public static UnityWebRequest ApiRequest(string path,Dictionary<string,string> parameters)
    {
        //add the leading and trailing slash if they are not present
        if (path.Substring(0, 1) != "/")
            path = "/" + path;
        if (path.Substring(path.Length - 1, 1) != "/")
            path = path + "/";

        string parms = "?";
        foreach (var kvp in parameters)
        {
            parms += "&" + System.Uri.EscapeDataString(kvp.Key) + "=" + System.Uri.EscapeDataString(kvp.Value);
        }
        return UnityWebRequest.Get(BaseUrl + path+parms);
    }


    public static UnityWebRequest ApiPostRequest(string path, Dictionary<string, string> parameters)
    {
        //add the leading and trailing slash if they are not present
        if (path.Substring(0, 1) != "/")
            path = "/" + path;
        if (path.Substring(path.Length - 1, 1) != "/")
            path = path + "/";

        string parms = "?";

        WWWForm form = new WWWForm();
        foreach (var kvp in parameters)
        {
            form.AddField(kvp.Key, kvp.Value);
        }
        return UnityWebRequest.Post(BaseUrl + path + parms, form);
    }

    public static UnityWebRequest ApiPostRequest(string path, WWWForm form)
    {
        //add the leading and trailing slash if they are not present
        if (path.Substring(0, 1) != "/")
            path = "/" + path;
        if (path.Substring(path.Length - 1, 1) != "/")
            path = path + "/";

        return UnityWebRequest.Post(BaseUrl + path, form);
    }

    

    

    public static void AddListToForm(string key, List<string> values, ref WWWForm form)
    {
        string dest = key + "[]";
        foreach(var v in values)
            form.AddField(dest, v);
    }

    
}
