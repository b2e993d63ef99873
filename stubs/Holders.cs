// Stand-ins for what Unity only renders or plays (animation, audio, camera, materials, meshes, UI text and
// images, screen capture) and for UnityEvent: plain holders that keep their last values so they can be read.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        public List<string> triggers = new List<string>();
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public int state;
        public float stateTime;
        /// <summary>
        /// Unlike Unity's fixed hash, string.GetHashCode in .NET can differ between process runs,
        /// so these hashes only match within one run.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        /// <summary>
        /// Triggers only pile up here and are never consumed, unlike Unity, where a transition that
        /// uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void Play(int stateHash, int layer, float normalizedTime) { state = stateHash; stateTime = normalizedTime; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool mute, isPlaying;
        public AudioClip lastShot;
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastShot = clip;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class Material : Object
    {
        internal Object owner;
        public Dictionary<string, object> values = new Dictionary<string, object>();
        public Color color { get => values.TryGetValue("_Color", out var c) ? (Color)c : Color.white; set => values["_Color"] = value; }
        public void SetColor(string name, Color value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;
        public void SetTextureScale(string name, Vector2 scale) => values[name + "_ST"] = scale;
        internal Material CopyFor(Object o) => new Material { name = name, owner = o, values = new Dictionary<string, object>(values) };
    }

    public class Mesh : Object
    {
        internal Object owner;
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        /// <summary>Reading it gives this object its own copy of a shared mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (_mesh is not null && _mesh.owner != this)
                    _mesh = new Mesh { name = _mesh.name, owner = this, vertices = (Vector3[])_mesh.vertices.Clone(), normals = (Vector3[])_mesh.normals.Clone(), triangles = (int[])_mesh.triangles.Clone() };
                return _mesh;
            }
            set => _mesh = value;
        }
        public Mesh sharedMesh { get => _mesh; set => _mesh = value; }
    }

    public class Renderer : Component
    {
        Material _material;
        /// <summary>Reading it gives this renderer its own copy of a shared material.</summary>
        public Material material
        {
            get { if (_material is not null && _material.owner != this) _material = _material.CopyFor(this); return _material; }
            set => _material = value;
        }
        public Material sharedMaterial { get => _material; set => _material = value; }
    }

    public class MeshRenderer : Renderer { }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size times superSize.</summary>
        public static void CaptureScreenshot(string file, int superSize)
        {
            // Unity saves the rendered frame, but here every pixel is black, because each row is a
            // zero filter byte followed by zeroed RGB bytes.
            int w = Screen.width * superSize, h = Screen.height * superSize;
            var raw = new MemoryStream();
            var row = new byte[1 + w * 3];
            for (int y = 0; y < h; y++) raw.Write(row);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var head = new byte[13];
            BigEndian(head, 0, w); BigEndian(head, 4, h);
            head[8] = 8; head[9] = 2;
            Chunk(png, "IHDR", head);
            var z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest)) zs.Write(raw.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(file, png.ToArray());
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; BigEndian(len, 0, data.Length); s.Write(len);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            s.Write(body);
            uint crc = 0xffffffff;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            var c = new byte[4]; BigEndian(c, 0, (int)~crc); s.Write(c);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        float _fill = 1;
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => _fill; set => _fill = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.Events
{
    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<Action> listeners = new List<Action>();
        public void AddListener(Action a) => listeners.Add(a);
        public void RemoveListener(Action a) => listeners.Remove(a);
        /// <summary>
        /// Only listeners added in code run here, whereas Unity also calls the ones set up in the
        /// inspector.
        /// </summary>
        public void Invoke() { foreach (var a in listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T> : UnityEventBase
    {
        List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> a) => listeners.Add(a);
        public void RemoveListener(Action<T> a) => listeners.Remove(a);
        public void Invoke(T value) { foreach (var a in listeners.ToArray()) a(value); }
    }
}
