// Stand-in for the Unity engine (namespaces UnityEngine, UnityEngine.UI, UnityEngine.Events): a plain
// object model of scenes, objects and components, with no renderer and no physics. Only the members
// that the game's scripts and the host (example/) call are here; Host.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool IsDestroyed { get { return destroyed; } }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.IsDestroyed;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, unlike Unity, which applies it; the cast also
            // limits cloning to GameObjects, where Unity clones any object or component.
            GameObject clone = ((GameObject)original).Clone(null, "(Clone)");
            clone.transform.localPosition = position;
            return clone;
        }

        /// <summary>
        /// Here the object goes at once, and a Component argument throws on the cast. Unity delays
        /// destruction until after the current Update loop and destroys just the component when
        /// given one.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).Remove();
        }

        public static void DestroyImmediate(Object obj)
        {
            ((GameObject)obj).Remove();
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            ((GameObject)obj).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.roots.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Here only the flag changes; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Active objects only, by name or by a Parent/Child path.</summary>
        public static GameObject Find(string name)
        {
            return Host.Find(name, true);
        }

        internal void Remove()
        {
            if (destroyed)
                return;
            foreach (Transform child in transform)
                child.gameObject.Remove();
            destroyed = true;
            foreach (Component component in components)
                if (component is MonoBehaviour behaviour)
                    Host.Call(behaviour, "OnDestroy");
            transform.parent = null;
        }

        internal GameObject Clone(Transform parent, string suffix)
        {
            GameObject copy = new GameObject(name + suffix) { layer = layer, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
                if (!(component is Transform))
                    copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in transform)
                child.gameObject.Clone(copy.transform, "");
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool IsDestroyed { get { return gameObject.destroyed; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
                behaviour.awoken = behaviour.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 angles;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Transform parent
        {
            get { return parentTransform; }
            // The local position is kept here, so the world position changes; Unity keeps the
            // world position and recomputes the local one.
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                else
                    Host.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                else if (!gameObject.destroyed)
                    Host.roots.Add(gameObject);
            }
        }

        /// <summary>World position: the local positions added up along the parents.</summary>
        public Vector3 position
        {
            // Parent rotation and scale are ignored here; Unity applies both.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Each angle is kept in [0, 360).</summary>
        public Vector3 localEulerAngles
        {
            get { return angles; }
            set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        static float Wrap(float angle)
        {
            angle %= 360;
            if (angle < 0)
                angle += 360;
            return angle >= 360 ? 0 : angle;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            // Euler angles are added here. Unity composes rotations instead, so the results can
            // differ once the object is already turned about another axis.
            localEulerAngles = angles + new Vector3(xAngle, yAngle, zAngle);
        }

        /// <summary>Moves along the object's own axes, turned as Unity turns them: z, then x, then y.</summary>
        public void Translate(Vector3 translation)
        {
            float x = translation.x, y = translation.y, z = translation.z, turned;
            double c = Math.Cos(angles.z * Mathf.Deg2Rad), s = Math.Sin(angles.z * Mathf.Deg2Rad);
            turned = (float)(x * c - y * s); y = (float)(x * s + y * c); x = turned;
            c = Math.Cos(angles.x * Mathf.Deg2Rad); s = Math.Sin(angles.x * Mathf.Deg2Rad);
            turned = (float)(y * c - z * s); z = (float)(y * s + z * c); y = turned;
            c = Math.Cos(angles.y * Mathf.Deg2Rad); s = Math.Sin(angles.y * Mathf.Deg2Rad);
            turned = (float)(x * c + z * s); z = (float)(z * c - x * s); x = turned;
            localPosition = localPosition + new Vector3(x, y, z);
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            // The angles are written as local ones here, while Unity sets the world rotation, so
            // the two differ under a rotated parent.
            localEulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) / Mathf.Deg2Rad), (float)(Math.Atan2(d.x, d.z) / Mathf.Deg2Rad), 0);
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

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
        }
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

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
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

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask layerMask) { return layerMask.mask; }

        public static implicit operator LayerMask(int mask) { return new LayerMask { mask = mask }; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180;

        public static int Abs(int value) { return Math.Abs(value); }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute
    {
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Here Play only sets the flag, and isPlaying stays true. Unity plays the clip and clears
        /// isPlaying when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Pause() { isPlaying = false; }

        public void UnPause() { isPlaying = true; }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored here; Unity keeps them on the sprite.
            return new Sprite { texture = texture };
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>One number a key, so GetInt and GetFloat read the same stored value. Kept in memory.</summary>
        internal static readonly Dictionary<string, double> values = new Dictionary<string, double>();

        /// <summary>
        /// A key written with SetFloat reads back truncated here: 120.7 gives 120. Unity stores the
        /// type with the key and gives the default when it is read with the other getter.
        /// </summary>
        public static int GetInt(string key) { return values.TryGetValue(key, out double value) ? (int)value : 0; }

        public static float GetFloat(string key) { return values.TryGetValue(key, out double value) ? (float)value : 0; }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static void SetFloat(string key, float value) { values[key] = value; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        /// <summary>
        /// Save does nothing here; Unity writes the preferences to disk.
        /// </summary>
        public static void Save() { }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        LinuxPlayer
    }

    public enum SystemLanguage
    {
        Chinese, English, French, German, Italian, Japanese, Portuguese, Russian, Spanish, Unknown
    }

    public static class Application
    {
        /// <summary>The scene changes at the start of the next frame.</summary>
        public static void LoadLevel(int index) { Host.Load(scene => scene.index == index, index.ToString()); }

        public static void LoadLevel(string name) { Host.Load(scene => scene.name == name, name); }

        /// <summary>Prints the URL, which a device would open.</summary>
        public static void OpenURL(string url) { Console.WriteLine(url); }

        /// <summary>
        /// Here this is the entry assembly's name; Unity returns the product name from the player
        /// settings.
        /// </summary>
        public static string productName { get { return Assembly.GetEntryAssembly()?.GetName().Name; } }

        /// <summary>
        /// The value is fixed here; Unity reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static SystemLanguage systemLanguage
        {
            get { return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage language) ? language : SystemLanguage.Unknown; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; } }

        public static string deviceModel { get { return Environment.MachineName; } }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public static class Time
    {
        /// <summary>Stays as set across scene loads, as in Unity.</summary>
        public static float timeScale = 1;

        /// <summary>A fixed frame of 1/60 s, times timeScale.</summary>
        public static float deltaTime { get { return timeScale / 60; } }

        public static float timeSinceLevelLoad { get { return Host.time - Host.levelLoadTime; } }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Sends nothing: it is done at once.</summary>
    public class Ping
    {
        public Ping(string address) { }

        public bool isDone { get { return true; } }
    }

    /// <summary>A real HTTP GET, run to its end when the WWW is made. HttpClient takes the machine's proxy setting;
    /// where SSL_CERT_FILE names a PEM file, HTTPS trusts the roots in it alone, as OpenSSL does.</summary>
    public class WWW
    {
        readonly byte[] bytes = new byte[0];

        public WWW(string url)
        {
            try
            {
                SocketsHttpHandler handler = new SocketsHttpHandler();
                string roots = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
                if (roots != null)
                {
                    handler.SslOptions.CertificateChainPolicy = new X509ChainPolicy { TrustMode = X509ChainTrustMode.CustomRootTrust, RevocationMode = X509RevocationMode.NoCheck };
                    handler.SslOptions.CertificateChainPolicy.CustomTrustStore.ImportFromPemFile(roots);
                }
                using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    // Only PNG is recognised: bytes 1 to 3 of the signature spell PNG, and the
                    // header holds the width at byte 16 and the height at byte 20, big-endian.
                    // Unity also decodes JPG and gives a small question-mark image instead of
                    // null.
                    if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
                        texture = new Texture2D(BigEndian(16), BigEndian(20));
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string error { get; }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public string data { get { return text; } }

        /// <summary>Width and height read from the PNG's header; null when the answer is no PNG.</summary>
        public Texture2D texture { get; }

        int BigEndian(int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
