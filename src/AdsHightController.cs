/*
 * Component with an empty OnEnable handler, so enabling it does nothing.
 */
using UnityEngine;

public class AdsHightController : MonoBehaviour
{
    private void OnEnable()
    {
    }
}
