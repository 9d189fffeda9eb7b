// Plain stand-in for the Unity engine's built-in components: Camera, colliders with a ray test,
// Renderer, ParticleSystem, Animation and AudioSource. Nothing is drawn, simulated or heard beyond
// the state the game reads back and the log of what is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>An axis-aligned box around the object's world position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool enableEmission = true;
        public bool isPlaying = true;
        public int particleCount;

        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
            if (withChildren)
            {
                foreach (var child in GetComponentsInChildren<ParticleSystem>(true))
                {
                    child.isPlaying = false;
                }
            }
        }

        public void Clear(bool withChildren = true)
        {
            particleCount = 0;
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>Length in seconds.</summary>
        public float length = 1f;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public bool enabled;
        public float time;
    }

    /// <summary>Plays clips by name for their length; the host's frames move their time on.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip;

        public bool isPlaying
        {
            get { return states.Any(s => s.enabled); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (!states.Any(s => s.name == newName))
            {
                states.Add(new AnimationState { clip = clip, name = newName });
            }
        }

        public bool Play(string animation)
        {
            var state = states.FirstOrDefault(s => s.name == animation);
            if (state == null)
            {
                return false;
            }
            foreach (var s in states)
            {
                s.enabled = false;
            }
            state.time = 0f;
            state.enabled = true;
            return true;
        }

        internal void Advance(float deltaTime)
        {
            foreach (var state in states.Where(s => s.enabled))
            {
                state.time += deltaTime;
                if (state.time >= state.clip.length)
                {
                    state.time = state.clip.length;
                    state.enabled = false;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays clips; there is no sound device here, so what it plays and mutes goes to the engine's
    /// log.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool _mute;

        public AudioClip clip;
        public bool loop;

        public bool mute
        {
            get { return _mute; }
            set
            {
                if (_mute != value && clip != null)
                {
                    Debug.Log("Sound: " + clip.name + (value ? " muted" : " unmuted"));
                }
                _mute = value;
            }
        }

        public void Play()
        {
            if (clip != null)
            {
                Debug.Log("Sound: " + clip.name + (loop ? " plays looping" : " plays") + (_mute ? ", muted" : ""));
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!_mute)
            {
                Debug.Log("Sound: " + oneShot.name);
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
        }

        /// <summary>Every enabled box collider of an active object on the ray, in no set order.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (BoxCollider box in Resources.FindObjectsOfTypeAll(typeof(BoxCollider)))
            {
                if (!box.enabled || !box.gameObject.activeInHierarchy || (layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (Intersect(origin, dir, box, out distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = box, distance = distance, point = origin + dir * distance });
                }
            }
            return hits.ToArray();
        }

        private static bool Intersect(Vector3 origin, Vector3 dir, BoxCollider box, out float distance)
        {
            var center = box.transform.position + box.center;
            var scale = box.transform.localScale;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] min = { center.x - box.size.x * scale.x / 2, center.y - box.size.y * scale.y / 2, center.z - box.size.z * scale.z / 2 };
            float[] max = { center.x + box.size.x * scale.x / 2, center.y + box.size.y * scale.y / 2, center.z + box.size.z * scale.z / 2 };
            float near = 0f, far = float.PositiveInfinity;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            distance = near;
            return true;
        }
    }
}
