// Stand-in for the phone bridge (language, online state, device id, quit): language from env PHONE_LANGUAGE
// (default "en"), always online, device id from env DEVICE_ID (default "device-0001") until SetUUID changes it.
using System;
using UnityEngine;

public static class Native_Brige
{
    static string uuid = Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device-0001";
    public static bool QuitRequested;

    public static string GetLanguage()
    {
        string language = Environment.GetEnvironmentVariable("PHONE_LANGUAGE") ?? "en";
        Debug.Log("Phone GetLanguage: " + language);
        return language;
    }

    public static bool isOnline()
    {
        Debug.Log("Phone isOnline: true");
        return true;
    }

    public static string GetUUID()
    {
        Debug.Log("Phone GetUUID: " + uuid);
        return uuid;
    }

    public static void SetUUID(string id)
    {
        uuid = id;
        Debug.Log("Phone SetUUID: " + id);
    }

    public static void Application_Quit()
    {
        QuitRequested = true;
        Debug.Log("Phone Application_Quit");
    }
}
