// A plain stand-in for the Unity engine: the components the game's scripts use, physics by
// sphere colliders, navigation in straight lines, UI widgets and scene loading. No sound,
// particles or pictures are made: they only keep the state that the scripts set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>A trigger stays set, so it can be read back with GetBool.</summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
    }

    public class Rigidbody : Component
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>There is no sound device: playing does nothing audible.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public class Collision
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest collider of an active object that the ray enters within maxDistance; a
        /// collider that holds the origin is skipped.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (var c in Engine.Active<SphereCollider>())
            {
                Vector3 toCentre = c.transform.position - origin;
                float along = Vector3.Dot(toCentre, direction);
                float r2 = c.radius * c.radius;
                float centre2 = Vector3.Dot(toCentre, toCentre);
                float miss2 = centre2 - along * along;
                if (centre2 <= r2 || miss2 > r2)
                    continue;
                float enter = along - MathF.Sqrt(r2 - miss2);
                if (enter >= 0f && enter <= maxDistance && (!hitInfo.transform || enter < hitInfo.distance))
                    hitInfo = new RaycastHit { transform = c.transform, distance = enter };
            }
            return hitInfo.transform;
        }

        /// <summary>Sends OnCollisionStay to each object with a Rigidbody whose collider overlaps another.</summary>
        internal static void Contacts()
        {
            var colliders = Engine.Active<SphereCollider>().ToList();
            foreach (var body in Engine.Active<Rigidbody>().ToList())
            {
                var own = body.GetComponent<SphereCollider>();
                if (!own)
                    continue;
                foreach (var other in colliders)
                    if (other != own && Vector3.Distance(own.transform.position, other.transform.position) < own.radius + other.radius)
                        foreach (var b in body.gameObject.components.OfType<MonoBehaviour>().ToList())
                            Engine.Send(b, "OnCollisionStay", new Collision { transform = other.transform });
            }
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination at its speed, each frame it is not stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Step()
        {
            if (!enabled || isStopped) return;
            Vector3 gap = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = gap.magnitude <= step ? destination : transform.position + gap.normalized * step;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string pending;

        /// <summary>At the end of the frame the scene's objects go and the named scene is built.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Button : Selectable
    {
        public Image image;
    }

    public class InputField : Selectable
    {
        public string text = "";
        public Action<string> onEndEdit;
    }

    public class Toggle : Selectable
    {
        bool on;
        public Action<bool> onValueChanged;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged?.Invoke(on);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public Action<int> onValueChanged;
        int current;

        /// <summary>
        /// With no options, or the same value, nothing changes; otherwise the value is clamped to
        /// the options and reported.
        /// </summary>
        public int value
        {
            get => current;
            set
            {
                if (value == current || options.Count == 0) return;
                current = Math.Clamp(value, 0, options.Count - 1);
                onValueChanged?.Invoke(current);
            }
        }

        public void AddOptions(List<string> texts) => options.AddRange(texts.Select(t => new OptionData { text = t }));

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }
    }
}
