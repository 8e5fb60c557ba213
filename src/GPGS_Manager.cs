// Stand-in for the Google Play Games service (sign-in, leaderboards, achievements): keeps what it is told, in memory,
// and logs each call. Kept beside the game's code because a sign-in marks the player logged in (GameData.LoginChk).
// Sign-in succeeds unless the setting GPGS_SIGNIN is "fail" (the player declines it).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GPGS_Manager
{
    public static readonly GPGS_Manager Instance = new GPGS_Manager();

    public bool IsLoggedIn;
    public readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
    public readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();

    public void Reset()
    {
        IsLoggedIn = false;
        Scores.Clear();
        Achievements.Clear();
    }

    public void LoginGPGS()
    {
        IsLoggedIn = Environment.GetEnvironmentVariable("GPGS_SIGNIN") != "fail";
        Debug.Log("GPGS LoginGPGS: " + (IsLoggedIn ? "logged in" : "sign-in failed"));
        if (IsLoggedIn)
        {
            GameManager.Instance.m_GameData.LoginChk = true;
            SecurityPlayerPrefs.SetBool("LoginChk", true);
        }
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
