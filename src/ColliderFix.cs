using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so attaching this component changes nothing at runtime.
/// </summary>
public class ColliderFix : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
