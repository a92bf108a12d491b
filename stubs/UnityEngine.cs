// Stand-in for the game engine (UnityEngine): only the types and members that src/, the levels,
// the example and the tests use. Engine.cs runs the frames, the levels and the physics step.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            // A component passed in fails the cast, where Unity would remove just that component.
            Engine.mDestroyed.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((GameObject)obj).mKeep = true;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public Transform transform = new Transform();
        internal bool mKeep;
        internal List<Component> mComponents = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.mObjects.Add(this);
        }

        public static GameObject Find(string name)
        {
            // Matches the name exactly; Unity's Find also skips inactive objects and reads a slash
            // as a path.
            return Engine.mObjects.Find(go => go.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            mComponents.Add(component);
            Engine.Send(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)mComponents.Find(typeof(T).IsInstanceOfType);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message with no receiver is dropped silently, where Unity by default reports an
            // error.
            foreach (Component component in mComponents.ToArray())
            {
                Engine.Send(component, methodName, value);
            }
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool mStarted;
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 eulerAngles;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class GUISkin
    {
    }

    public static class GUI
    {
        public static GUISkin skin;

        public static void Box(Rect position, string text, string style)
        {
            Engine.Draw("Box", style, position);
        }

        public static void Label(Rect position, string text, string style)
        {
            Engine.Draw("Label", style, position);
        }

        public static bool Button(Rect position, string text, string style)
        {
            return Engine.Draw("Button", style, position);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 854;
        public static int height { get; private set; } = 480;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum KeyCode
    {
        Escape,
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
        public static Touch[] touches { get { return Engine.mTouches; } }

        public static bool GetKeyDown(KeyCode key)
        {
            // The key is ignored: any key reads as the host's back press.
            return Engine.mBack;
        }
    }

    public enum RuntimePlatform
    {
        Android,
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void LoadLevel(int index)
        {
            Engine.mLevelToLoad = index;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Advances a fixed 0.02 a frame, not with real time as in Unity.
        /// </summary>
        public static float time { get; internal set; }
    }

    public enum ForceMode
    {
        Force,
        Impulse,
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public bool isKinematic;
        internal Vector3 mForce;
        internal float mTorque;
        internal float mSpin;
        internal List<Collider> mTouching = new List<Collider>();

        public void AddForce(Vector3 force)
        {
            mForce.x += force.x;
            mForce.y += force.y;
        }

        public void AddRelativeForce(Vector3 force)
        {
            // Turns the force by the z angle alone and drops its z part, where Unity uses the
            // body's full rotation.
            double angle = transform.eulerAngles.z * Math.PI / 180;
            mForce.x += (float)(force.x * Math.Cos(angle) - force.y * Math.Sin(angle));
            mForce.y += (float)(force.x * Math.Sin(angle) + force.y * Math.Cos(angle));
        }

        public void AddRelativeTorque(Vector3 torque)
        {
            mTorque += torque.z;
        }

        // Only the impulse is used: the velocity changes at once along the line from the explosion
        // point, lowered by the upwards modifier, to the body.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            // Radius and mode are ignored: the full push reaches any distance, where Unity gives
            // less farther out and none beyond the radius.
            float dx = transform.position.x - explosionPosition.x;
            float dy = transform.position.y - (explosionPosition.y - upwardsModifier);
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            velocity.x += explosionForce / mass * dx / length;
            velocity.y += explosionForce / mass * dy / length;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size;
    }

    public class WheelCollider : Collider
    {
        /// <summary>
        /// Only stored; no wheel is simulated, unlike Unity, which drives the wheel with it.
        /// </summary>
        public float motorTorque;
    }

    public class Collision
    {
        public GameObject gameObject;

        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public class Camera : Component
    {
        /// <summary>
        /// The whole screen height, which in Unity holds only for a camera whose viewport fills the
        /// screen.
        /// </summary>
        public int pixelHeight { get { return Screen.height; } }
    }

    public class AudioSource : Component
    {
        // Placeholders that the level sets in place of the clip.
        public string clip;
        public float length = 1;
        private float mEnd = -1;

        public bool isPlaying { get { return Time.time < mEnd; } }

        public void Play()
        {
            mEnd = Time.time + length;
            Engine.Log("sound " + clip);
        }
    }

    public class ParticleEmitter : Component
    {
        public void Emit()
        {
            Engine.Log("emit " + gameObject.name);
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> mValues = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            // Values live in memory only and vanish when the process ends, unlike Unity, which
            // saves them.
            return mValues.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            mValues[key] = value;
        }
    }

    public struct jvalue
    {
        public bool z;
        public int i;
    }

    // Classes are the stand-ins of this assembly found by the last part of their path; handles are
    // indexes into one table of what was handed out, 0 for nothing. As on the phone, where each frame
    // is one native call from Java, the classes and objects handed out are local references that the
    // end of the frame frees; NewGlobalRef makes one that lasts, and field and method IDs last.
    public static class AndroidJNI
    {
        private static readonly object mStale = new object();
        private static List<object> mHandles = new List<object> { null };
        private static List<int> mLocals = new List<int>();

        private static IntPtr Handle(object obj)
        {
            int index = mHandles.IndexOf(obj);
            return index < 0 ? Add(obj) : (IntPtr)index;
        }

        private static IntPtr Add(object obj)
        {
            mHandles.Add(obj);
            return (IntPtr)(mHandles.Count - 1);
        }

        private static IntPtr LocalRef(object obj)
        {
            IntPtr handle = Add(obj);
            mLocals.Add((int)handle);
            return handle;
        }

        internal static void FreeLocals()
        {
            mLocals.ForEach(index => mHandles[index] = mStale);
            mLocals.Clear();
        }

        private static object Get(IntPtr handle)
        {
            object obj = mHandles[(int)handle];
            if (obj == mStale)
            {
                throw new InvalidOperationException("JNI: use of a freed local reference " + handle);
            }
            return obj;
        }

        public static IntPtr NewGlobalRef(IntPtr obj)
        {
            return Add(Get(obj));
        }

        public static int AttachCurrentThread()
        {
            return 0;
        }

        public static IntPtr FindClass(string name)
        {
            string last = name.Substring(name.LastIndexOf('/') + 1);
            // An unknown name still gives a nonzero handle, to null, where JNI returns 0.
            return LocalRef(Array.Find(typeof(AndroidJNI).Assembly.GetTypes(), type => type.Name == last));
        }

        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
        {
            return Handle(((Type)Get(clazz)).GetField(name));
        }

        public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
        {
            return LocalRef(((FieldInfo)Get(fieldID)).GetValue(null));
        }

        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
        {
            // Ignores the signature, so an overloaded name makes GetMethod throw, where JNI picks
            // by signature.
            return Handle(((Type)Get(clazz)).GetMethod(name));
        }

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            return ((Type)Get(clazz)).IsInstanceOfType(Get(obj));
        }

        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            Call(obj, methodID, args);
        }

        public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            return (int)Call(obj, methodID, args);
        }

        public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            return (bool)Call(obj, methodID, args);
        }

        private static object Call(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            MethodInfo method = (MethodInfo)Get(methodID);
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int n = 0; n < values.Length; n++)
            {
                values[n] = parameters[n].ParameterType == typeof(bool) ? (object)args[n].z : args[n].i;
            }
            return method.Invoke(Get(obj), values);
        }
    }
}
