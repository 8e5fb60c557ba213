// Stand-in for the Google Play Games service (sign-in, leaderboards, achievements): keeps what it is told, in memory, and logs each call.
using System.Collections.Generic;
using UnityEngine;

public class GPGS_Manager
{
    public static readonly GPGS_Manager Instance = new GPGS_Manager();

    public bool IsLoggedIn;
    public readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
    public readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();

    public void LoginGPGS()
    {
        IsLoggedIn = true;
        Debug.Log("GPGS LoginGPGS: logged in");
    }

    public void ReportScore(string id, int value)
    {
        if (IsLoggedIn && (!Scores.ContainsKey(id) || Scores[id] < value))
            Scores[id] = value;
        Debug.Log("GPGS ReportScore " + id + " " + value + (IsLoggedIn ? ", best " + Scores[id] : ": not logged in, ignored"));
    }

    public void ReportProgress(string id, float progress)
    {
        if (IsLoggedIn)
            Achievements[id] = progress;
        Debug.Log("GPGS ReportProgress " + id + " " + progress + (IsLoggedIn ? "" : ": not logged in, ignored"));
    }
}
