// Stand-in for the Unity engine (UnityEngine): camera, audio, collider and art assets, holding only their state.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public class Camera : Behaviour
    {
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 1f;
        public float fieldOfView { get; set; } = 60f;

        // Pixels from the bottom left, z the distance along the view; the camera looks down its forward axis.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(this.transform.rotation) * (p - this.transform.position);
            float half = this.orthographic ? this.orthographicSize : Mathf.Max(v.z, 1E-05f) * (float)System.Math.Tan(this.fieldOfView * Mathf.Deg2Rad / 2f);
            float px = Screen.height / 2f / half;
            return new Vector3(Screen.width / 2f + v.x * px, Screen.height / 2f + v.y * px, v.z);
        }
    }

    public class AudioClip : Object
    {
        // Art is blank, so every clip lasts one second.
        public float length { get { return 1f; } }
    }

    public class AudioListener : Behaviour
    {
    }

    // Plays nothing: a clip "plays" for its length, which is 0 for a blank clip, unless it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        private bool m_looping;
        private float m_oneShotEnd = -1f;
        public bool isPlaying { get { return this.m_looping || Time.time < this.m_oneShotEnd; } }
        public void Play() { this.m_looping = this.clip != null && this.loop; }
        public void Stop() { this.m_looping = false; this.m_oneShotEnd = -1f; }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) { this.m_oneShotEnd = Mathf.Max(this.m_oneShotEnd, Time.time + clip.length); }
        }
    }

    public class AnimationClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public void Play() { this.isPlaying = true; }
        public void Stop() { this.isPlaying = false; }
    }

    public class BoxCollider : Component
    {
        public Vector3 size { get; set; } = Vector3.one;
    }
}
