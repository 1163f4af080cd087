// Stand-in for the Unity engine: camera, raycasts, colliders, renderers, animator, particles and
// audio, with only the members the lesson's scripts call. Nothing is drawn or heard: each keeps the
// state the scripts and the host read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // A ray along +z through the screen point's x and y.
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, -1000f), new Vector3(0, 0, 1));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        // The nearest enabled box or mesh collider on an active object whose box (position ± size/2)
        // the ray along +z crosses.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (Collider c in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()))
            {
                Vector3 p = c.transform.position;
                float distance = p.z - c.size.z / 2 - ray.origin.z;
                // The ray's direction is never read, and the box is neither turned nor scaled with
                // its object. Unity, by contrast, tests the collider's real shape along the ray.
                // Here a hit needs only the ray's x and y to fall inside the box.
                if (c.enabled && Math.Abs(ray.origin.x - p.x) * 2 <= c.size.x && Math.Abs(ray.origin.y - p.y) * 2 <= c.size.y && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
    }

    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    // Every state lasts one second; normalizedTime counts the loops since Play.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private float playedAt;
        internal string state;

        public void Play(string stateName)
        {
            state = stateName;
            playedAt = Time.time;
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 1f, normalizedTime = Time.time - playedAt };
    }

    public class ParticleSystem : Component
    {
        private bool playing;
        public bool isPlaying => playing && gameObject.activeInHierarchy;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class AudioClip : Object
    {
        internal float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }
    }

    // Plays for the clip's length in game time.
    public class AudioSource : Behaviour
    {
        private float startedAt = float.NegativeInfinity;
        public AudioClip clip;
        public bool mute;
        /// <summary>
        /// Disabling the source or its object leaves isPlaying true here until the clip's length
        /// has passed, unlike Unity, where disabling stops the sound.
        /// </summary>
        public bool isPlaying => clip != null && Time.time < startedAt + clip.length;
        public void Play() => startedAt = Time.time;
        public void Stop() => startedAt = float.NegativeInfinity;
    }
}
