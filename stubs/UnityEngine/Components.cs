// Stand-in for the Unity engine: camera, audio, particles and hinge, kept as plain state; nothing is
// drawn or heard.
namespace UnityEngine
{
    // Orthographic and looking straight down: screen pixel (px, py), 0..1920 by 0..1080, falls on the
    // table at x = camera x + (px - 960) / 100, z = camera z + (py - 540) / 100; the screen point's z
    // is the distance below the camera.
    public class Camera : Component
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - 960f) / 100f, c.y - position.z, c.z + (position.y - 540f) / 100f);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class HingeJoint : Component
    {
        public bool useMotor;
    }
}
