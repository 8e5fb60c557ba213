/*
 * Spins the object about its local forward axis at speed degrees per second, scaled by
 * Time.deltaTime.
 */
using UnityEngine;


public class Rotate : MonoBehaviour {
	[SerializeField]
	private float speed;

	private Transform m_myTransform;
	private Transform myTransform {
		get {
			if (m_myTransform == null) {
				m_myTransform = transform;
			}
			return m_myTransform;
		}
	}
	
	void Update() {
		myTransform.Rotate(Vector3.forward, speed * Time.deltaTime);
	}
}
