using UnityEngine;

public class FollowMotionPath : MonoBehaviour {

    public MotionPath motionPath;   // asociated MotionPath (someone there has to be one!)
    public float startPosition = 0.0f;  // start object position (on motion path)
    public float speed;  // movement speed in units/sec.

    public bool loop = false;   // allow looping or moving only once?



    private float position;     // fractional position on motion path

    public float frequency;
    public Transform StageItem;
	// Use this for initialization
	void Start () {
        position = startPosition;   // init start position of object on the motion path

        // disable script if motion path is missing
        if (motionPath == null)
        {
            // Start still runs to the end after this. FixedUpdate is not called while the script
            // is disabled.
            enabled = false;
        }

        StageSetting();

	}
    void FixedUpdate()
    {
        // Position is a 0..1 fraction, so speed is divided by path length. For example, speed 2,
        // length 10 and a 0.02 step adds 0.004.
        position += speed / motionPath.length * Time.fixedDeltaTime; // update the objects position (fractional)

            // wrap position if looping
            if (loop)
            {
                // One added 1.0 covers backward steps, and the modulo covers forward overshoot:
                // -0.1 becomes 0.9 and 1.2 becomes 0.2.
                position = (position < 0.0f ? 1.0f + position : position) % 1.0f;
            }
            // thus the object can only travel once to the end of the path
            else
            {
                if (position > 1.0f)
                {
                    // The object is still placed this frame at a position past 1.0. Later fixed
                    // steps stop.
                    enabled = false;
                }
            }

            // calculate the final position and rotation on the spline for the current fractional position
            Vector3 position_final = motionPath.PointOnNormalizedPath(position);
            Vector3 normal_final = motionPath.NormalOnNormalizedPath(position);

            // move and turn the object onto the motion path
            gameObject.transform.position = position_final;
            // A speed of zero also counts as backwards and faces along the flipped normal.
            gameObject.transform.forward = (speed > 0.0f) ? normal_final : -normal_final; // if object is moving backwards, turn it into the other direction by flipping around the normal
        
    }

    private void StageSetting()
    {
        
    }
}
