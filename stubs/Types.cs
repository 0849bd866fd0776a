// Plain stand-in for the Unity engine: the values, components and services the scripts call; no physics, no rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    /// <summary>
    /// Equality here is the record's exact, member-by-member comparison, unlike Unity's Vector3,
    /// whose == treats vectors that are only approximately equal as equal, so a tiny nonzero input
    /// still counts as different from zero.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The state last played.</summary>
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// Any name is stored here and later read back by GetBool, unlike Unity, which warns and
        /// sets nothing when the controller has no parameter of that name.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>Moves by motion; with no level geometry, a floor at y = 0 stops a fall and grounds it.</summary>
        public void Move(Vector3 motion)
        {
            if (!enabled)
            {
                return;
            }
            Vector3 position = transform.position + motion;
            isGrounded = position.y <= 0f;
            position.y = Math.Max(position.y, 0f);
            transform.position = position;
        }
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        private static Scene activeScene;

        /// <summary>Raised once the scene is the active one; the host builds its objects there.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then makes the scene active.</summary>
        public static void LoadScene(string sceneName)
        {
            // The teardown and sceneLoaded happen right away, inside this call, unlike Unity,
            // where LoadScene only takes effect on the next frame.
            foreach (GameObject gameObject in GameObject.all.Where(g => !g.kept).ToList())
            {
                Object.Destroy(gameObject);
            }
            activeScene = new Scene { name = sceneName };
            sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private static readonly List<InputAction> actions = new List<InputAction>();
        private static readonly Dictionary<string, Vector2> controls = new Dictionary<string, Vector2>();

        public string name { get; }
        /// <summary>The one control path the action is bound to.</summary>
        public string binding { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> started;

        public InputAction(string name = null, string binding = null)
        {
            this.name = name;
            this.binding = binding;
            actions.Add(this);
        }

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        /// <summary>The control's last value while the action is enabled, else the default.</summary>
        public T ReadValue<T>() where T : struct => enabled ? (T)(object)controls.GetValueOrDefault(binding) : default;

        /// <summary>The host presses a control: every action then enabled and bound to it raises started.</summary>
        public static void Press(string path, Vector2 value = default)
        {
            controls[path] = value;
            foreach (InputAction action in actions.Where(a => a.enabled && a.binding == path).ToList())
            {
                action.started?.Invoke(new CallbackContext { action = action });
            }
        }

        public struct CallbackContext
        {
            public InputAction action;
        }
    }
}
