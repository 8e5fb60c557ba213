/*
 * Static counters for a timed simulation run, reset with Init and printed with ShowTestLog.
 */
using UnityEngine;

public class TestScript
{
    public static int TestCnt = 10000;

    public static int LoopCnt = 0;
    public static int WorkCnt = 0;
    public static int SetColorCnt = 0;

    public static float StartTime = 0.0f;
    public static float EndTime = 0.0f;


    public static void Init()
    {
        LoopCnt = 0;
        WorkCnt = 0;
        SetColorCnt = 0;
    }

    public static void ShowTestLog()
    {
        Debug.Log("시뮬레이션횟수 : " + TestCnt);
        Debug.Log("총루프반복횟수 : " + LoopCnt);
        Debug.Log("블럭단위작업횟수 : " + WorkCnt);
        Debug.Log("총타입바꾼횟수 : " + SetColorCnt);

        Debug.Log("걸린 시간 : " + (EndTime - StartTime).ToString());
        // Average loops per simulation, e.g. LoopCnt 50000 over TestCnt 10000 logs 5; float
        // division avoids integer truncation.
        Debug.Log("1회당루프횟수 : " + (float)LoopCnt / (float)TestCnt);
    }
}
