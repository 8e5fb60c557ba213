// Stand-in for the Google Analytics service: keeps the screens logged and prints each call.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics_Manager
{
    public static readonly GoogleAnalytics_Manager Instance = new GoogleAnalytics_Manager();

    public readonly List<string> Screens = new List<string>();

    public void LogScreen(string name, int value)
    {
        Screens.Add(name);
        Debug.Log("Analytics LogScreen " + name + " " + value);
    }
}
