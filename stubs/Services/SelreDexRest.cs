// Stand-in for the game's server client: plays the server in-process and answers each post on the next frame.
// For now it answers the server time for real and every other function with a minimal failure.
using System;
using UnityEngine;

public class SelreDexRest
{
    public static readonly SelreDexRest Instance = new SelreDexRest();

    public event Action<int, string> OnDaeriResponse;

    public void post(int id, string function, string json)
    {
        Debug.Log("Server post " + id + " " + function + " " + json);
        string answer;
        switch (function)
        {
            case "getCurrentTime": answer = "{\"currentTime\":" + DateTime.Now.Ticks / 10000 + "}"; break;
            case "getMailList": answer = "{\"result\":[]}"; break;
            case "confirmCoupon": answer = "{\"detail\":3}"; break;
            default: answer = "{\"success\":false}"; break;
        }
        Action deliver = null;
        deliver = () =>
        {
            EngineLoop.FrameUpdate -= deliver;
            if (OnDaeriResponse != null)
                OnDaeriResponse(id, answer);
        };
        EngineLoop.FrameUpdate += deliver;
    }
}
