using UnityEngine;

/// <summary>
/// Singleton instance of GameObject
/// </summary>
/// <typeparam name="T">GameObject type</typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Get singleton instance
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // Find object
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    // Create new object
                    var ir_singletonObject = new GameObject(typeof(T).ToString());
                    instance = ir_singletonObject.AddComponent<T>();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Singleton instance
    /// </summary>
    protected static T instance = null;
}
