using UnityEngine;

public class gateway : MonoBehaviour
{
    public void gatewaybgsetting(int index) { }
}
