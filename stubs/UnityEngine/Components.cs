/*
 * Stand-in for the Unity components and assets the scripts use: animators keep their parameters
 * and play no clips, audio sources record what played, and the Android bridge records the
 * intents that were started.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        public string state;   // the state that Play asked for

        public bool GetBool(string name) => values.TryGetValue(name, out var v) && (bool)v;
        public int GetInteger(string name) => values.TryGetValue(name, out var v) ? (int)v : 0;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0f;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public static List<string> played = new List<string>();   // the clips played, for the host
        public AudioClip clip;

        public void Play()
        {
            if (enabled && clip != null)
            {
                played.Add(clip.name);
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
        public bool flipX;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    // Android's side: what the code gives an object is kept, and startActivity records the intent.
    public class AndroidJavaObject
    {
        public static List<AndroidJavaObject> started = new List<AndroidJavaObject>();
        static Dictionary<string, object> statics = new Dictionary<string, object>
        {
            ["ACTION_VIEW"] = "android.intent.action.VIEW",
            ["currentActivity"] = new AndroidJavaObject("android.app.Activity"),
        };
        public string className;
        public Dictionary<string, object> fields = new Dictionary<string, object>();   // Action, Data, Package

        public AndroidJavaObject(string className, params object[] args) => this.className = className;

        public T Call<T>(string methodName, params object[] args)
        {
            fields[methodName.Substring(3)] = args[0];
            return (T)(object)this;
        }
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
            {
                started.Add((AndroidJavaObject)args[0]);
            }
        }
        public T GetStatic<T>(string fieldName) => (T)statics[fieldName];
        // Uri.parse: the object stands for its text.
        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(className) { fields = { ["String"] = args[0] } };
        public override string ToString() => fields.TryGetValue("String", out var s) ? (string)s : className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize;
    }

    public class Image : Behaviour
    {
        public Color color;
        public Sprite sprite;
    }
}
