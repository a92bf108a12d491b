// Stand-in for the engine's running side: the frames, the levels, the input from the host, what
// the GUI drew, the plain 2D physics and the log. The example and the tests drive it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Drawn
    {
        public string kind;
        public string style;
        public Rect rect;

        public override string ToString()
        {
            return kind + " " + style + " " + rect.x + " " + rect.y + " " + rect.width + " " + rect.height;
        }
    }

    public static class Engine
    {
        // What the stand-ins did, in order: levels loaded, sounds started, activity calls.
        public static List<string> log = new List<string>();
        // What the last frame drew: the screen.
        public static List<Drawn> drawn = new List<Drawn>();

        internal static List<GameObject> mObjects = new List<GameObject>();
        internal static List<GameObject> mDestroyed = new List<GameObject>();
        internal static int mLevelToLoad = -1;
        internal static Touch[] mTouches = new Touch[0];
        internal static bool mBack;
        private static Vector2? mClick;

        public static void Log(string line)
        {
            log.Add(line);
        }

        // A fresh start: no objects, no prefs, time 0, 854 x 480, a new activity.
        public static void Reset()
        {
            mObjects.Clear();
            mDestroyed.Clear();
            mLevelToLoad = -1;
            log.Clear();
            drawn.Clear();
            PlayerPrefs.mValues.Clear();
            Time.time = 0;
            Input.multiTouchEnabled = true;
            Screen.SetResolution(854, 480, true);
            UnityPlayer.currentActivity = new UnityActive();
        }

        // Removes every object but those kept by DontDestroyOnLoad, then makes the level's objects.
        public static void LoadLevel(int level)
        {
            mObjects.RemoveAll(go => !go.mKeep);
            Log("level " + level);
            Levels.Build(level);
        }

        // A tap at a screen point from the top left: a click and a touch for one frame.
        public static void Tap(float x, float y)
        {
            mClick = new Vector2(x, y);
            Hold(x, y, 1);
        }

        // A finger held at a screen point from the top left for some frames.
        public static void Hold(float x, float y, int frames)
        {
            mTouches = new Touch[] { new Touch { position = new Vector2(x, Screen.height - y) } };
            Wait(frames);
        }

        public static void Back()
        {
            mBack = true;
            Wait(1);
        }

        public static void Wait(int frames)
        {
            for (int n = 0; n < frames; n++)
            {
                Frame();
            }
            mClick = null;
            mBack = false;
            mTouches = new Touch[0];
        }

        // Each sprite clip that is playing, as "object: clip".
        public static List<string> Playing()
        {
            List<string> playing = new List<string>();
            foreach (GameObject go in mObjects)
            {
                foreach (exSpriteAnimation animation in go.mComponents.FindAll(c => c is exSpriteAnimation))
                {
                    if (animation.mPlaying != null)
                    {
                        playing.Add(go.name + ": " + animation.mPlaying);
                    }
                }
            }
            return playing;
        }

        private static void Frame()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in mObjects)
            {
                foreach (Component component in go.mComponents)
                {
                    if (component is MonoBehaviour)
                    {
                        behaviours.Add((MonoBehaviour)component);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.FindAll(b => !b.mStarted))
            {
                behaviour.mStarted = true;
                Send(behaviour, "Start", null);
            }
            behaviours.ForEach(b => Send(b, "FixedUpdate", null));
            Physics.Step(0.02f);
            behaviours.ForEach(b => Send(b, "Update", null));
            // OnGUI runs once for each GUI event, at least a layout and a repaint a frame; the
            // screen is what the last drew, and a click is taken once.
            for (int pass = 0; pass < 2; pass++)
            {
                drawn.Clear();
                behaviours.ForEach(b => Send(b, "OnGUI", null));
            }

            AndroidJNI.FreeLocals();
            mObjects.RemoveAll(mDestroyed.Contains);
            mDestroyed.Clear();
            if (mLevelToLoad >= 0)
            {
                int level = mLevelToLoad;
                mLevelToLoad = -1;
                LoadLevel(level);
            }
            Time.time += 0.02f;
        }

        // Records what the GUI draws; a button is pressed when the frame's click is inside it and
        // no earlier button took it.
        internal static bool Draw(string kind, string style, Rect rect)
        {
            drawn.Add(new Drawn { kind = kind, style = style, rect = rect });
            if (kind != "Button" || mClick == null)
            {
                return false;
            }
            Vector2 click = mClick.Value;
            bool pressed = click.x >= rect.x && click.x <= rect.x + rect.width && click.y >= rect.y && click.y <= rect.y + rect.height;
            if (pressed)
            {
                mClick = null;
            }
            return pressed;
        }

        // A message finds the behaviour's method by name, whatever its access.
        internal static void Send(Component component, string methodName, object value)
        {
            MethodInfo method = component is MonoBehaviour ? component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            if (method != null)
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
        }
    }

    // The physics in x and y: no gravity and no drag; boxes are not turned.
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider box in Boxes())
            {
                float near = 0, far = distance;
                float[] edges = Edges(box);
                if ((layerMask & (1 << box.gameObject.layer)) != 0
                    && Slab(origin.x, direction.x, edges[0], edges[2], ref near, ref far)
                    && Slab(origin.y, direction.y, edges[1], edges[3], ref near, ref far)
                    && near < hitInfo.distance)
                {
                    hitInfo.distance = near;
                }
            }
            return hitInfo.distance <= distance;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float t0 = (min - origin) / direction, t1 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t0, t1));
            far = Math.Min(far, Math.Max(t0, t1));
            return near <= far;
        }

        private static List<BoxCollider> Boxes()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject go in Engine.mObjects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box != null && box.enabled)
                {
                    boxes.Add(box);
                }
            }
            return boxes;
        }

        // Left, bottom, right, top.
        private static float[] Edges(BoxCollider box)
        {
            float x = box.transform.position.x + box.center.x, y = box.transform.position.y + box.center.y;
            return new float[] { x - box.size.x / 2, y - box.size.y / 2, x + box.size.x / 2, y + box.size.y / 2 };
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.mObjects.ToArray())
            {
                Rigidbody body = go.rigidbody;
                if (body == null)
                {
                    continue;
                }
                if (!body.isKinematic)
                {
                    Move(body, go.GetComponent<BoxCollider>(), dt);
                }
                body.mForce = new Vector3();
                body.mTorque = 0;
            }
        }

        private static void Move(Rigidbody body, BoxCollider own, float dt)
        {
            Transform transform = body.transform;
            body.velocity.x += body.mForce.x / body.mass * dt;
            body.velocity.y += body.mForce.y / body.mass * dt;
            body.mSpin += body.mTorque / (body.mass * (own.size.x * own.size.x + own.size.y * own.size.y) / 12) * dt;
            transform.eulerAngles.z = ((transform.eulerAngles.z + body.mSpin * dt * 180 / (float)Math.PI) % 360 + 360) % 360;
            transform.position.x += body.velocity.x * dt;
            transform.position.y += body.velocity.y * dt;
            if (!own.enabled)
            {
                body.mTouching.Clear();
                return;
            }
            float[] a = Edges(own);
            foreach (BoxCollider other in Boxes())
            {
                float[] b = Edges(other);
                // Touching counts the edges meeting, so a body resting on a box stays on it.
                if (other == own || a[0] > b[2] + 0.01f || b[0] > a[2] + 0.01f || a[1] > b[3] + 0.01f || b[1] > a[3] + 0.01f)
                {
                    body.mTouching.Remove(other);
                    continue;
                }
                if (!body.mTouching.Contains(other))
                {
                    body.mTouching.Add(other);
                    if (other.isTrigger)
                    {
                        body.gameObject.SendMessage("OnTriggerEnter", other);
                    }
                    else
                    {
                        body.gameObject.SendMessage("OnCollisionEnter", new Collision(other.gameObject));
                    }
                }
                if (!other.isTrigger && own.enabled)
                {
                    transform.position.y = b[3] + own.size.y / 2 - own.center.y;
                    body.velocity.y = Math.Max(body.velocity.y, 0);
                    body.mSpin = 0;
                }
            }
        }
    }
}
