// Small working replacement for the store asset's spline walker (SWS.splineMove), not the asset:
// written from the game's calls. It walks its transform along the waypoints in straight lines.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        public float speed = 1;
        int next;
        bool walking, paused;
        float resumeAt;

        /// <summary>Enabling starts the walk from the first waypoint.</summary>
        protected void OnEnable()
        {
            next = 0;
            walking = true;
            paused = false;
        }

        protected void Update()
        {
            if (paused && resumeAt > 0 && Time.time >= resumeAt)
                paused = false;
            if (!walking || paused || next >= waypoints.Length)
                return;
            Vector3 offset = waypoints[next].position - transform.position;
            float step = speed * Time.deltaTime;
            if (offset.magnitude <= step)
            {
                transform.position = waypoints[next].position;
                next++;
            }
            else
                transform.position = transform.position + offset / offset.magnitude * step;
        }

        /// <summary>Halts the walk; it resumes by itself after seconds when seconds > 0.</summary>
        public void Pause(float seconds = 0)
        {
            paused = true;
            resumeAt = seconds > 0 ? Time.time + seconds : 0;
        }

        public void Resume()
        {
            paused = false;
        }

        /// <summary>Ends the walk for good.</summary>
        public void Stop()
        {
            walking = false;
        }
    }
}
