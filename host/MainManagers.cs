using UnityEngine;

// The Main scene's managers for the game start: the tables and the day timers (found as Singleton instances).
public static partial class Scenes
{
    static partial void BuildManagers(GameManager game)
    {
        Root("TableDataManager").AddComponent<TableDataManager>();
        Root("TimeManager").AddComponent<TimeManager>();
    }
}
