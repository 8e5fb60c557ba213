// Stand-in for DigitalRuby's LightningBoltScript: Trigger builds a jagged bolt between the start and end points.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public GameObject StartObject, EndObject;
        public Vector3 StartPosition, EndPosition;

        // The bolt's points, start to end, from the last Trigger.
        public Vector3[] Points { get; private set; }

        // Each end is its object's position plus the offset, or the offset alone without an object. Six generations of
        // midpoint splits, each moved at random by up to 15% of the length, halving every generation.
        public void Trigger()
        {
            Vector3 start = StartObject == null ? StartPosition : StartObject.transform.position + StartPosition;
            Vector3 end = EndObject == null ? EndPosition : EndObject.transform.position + EndPosition;
            List<Vector3> points = new List<Vector3> { start, end };
            float offset = Vector3.Distance(start, end) * 0.15f;
            for (int g = 0; g < 6; g++, offset *= 0.5f)
                for (int i = points.Count - 1; i > 0; i--)
                    points.Insert(i, (points[i - 1] + points[i]) * 0.5f + new Vector3(Random.Range(-offset, offset), Random.Range(-offset, offset), 0f));
            Points = points.ToArray();
        }
    }
}
