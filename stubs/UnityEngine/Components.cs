// Stand-in for the Unity engine's built-in components and assets: Camera, Collider, Physics, AudioSource, AudioClip, TextAsset, Texture, Material, Mesh, MeshFilter, ParticleSystem.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A screen pixel is one world unit, the screen's centre at the camera's position.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 1;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.ActiveObjects()) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(w.x - c.x + Screen.width / 2f, w.y - c.y + Screen.height / 2f, w.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1)); }
    }

    /// <summary>A box of size × its world scale round its transform's position.</summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool enabled = true;

        internal bool Holds(float x, float y)
        {
            Vector3 p = transform.position, s = Vector3.Scale(transform.lossyScale, size);
            return System.Math.Abs(x - p.x) <= System.Math.Abs(s.x) / 2 && System.Math.Abs(y - p.y) <= System.Math.Abs(s.y) / 2;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest (lowest z) active collider that holds the ray's x and y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            foreach (GameObject go in Engine.ActiveObjects())
            {
                Collider c = go.GetComponent<Collider>();
                if (c == null || !c.enabled || !c.Holds(ray.origin.x, ray.origin.y)) continue;
                if (hit.collider == null || c.transform.position.z < hit.collider.transform.position.z)
                    hit = new RaycastHit { collider = c };
            }
            return hit.collider != null;
        }
    }

    /// <summary>Plays for its clip's length (real time) unless it loops; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        float mEnd = -1;

        public bool isPlaying { get { return mEnd >= 0 && clip != null && (loop || Time.realtimeSinceStartup < mEnd); } }
        public void Play() { mEnd = Time.realtimeSinceStartup + (clip == null ? 0 : clip.length); }
        public void Stop() { mEnd = -1; }
    }

    public class AudioClip : Object { public float length; }
    public class TextAsset : Object { public string text; }
    public class Texture : Object { public int width, height; }
    public class Material : Object { public Texture mainTexture; public Color color = Color.white; }
    public class ParticleSystem : Component { public float startRotation; }
    public class MeshFilter : Component { public Mesh mesh; }

    /// <summary>Keeps the arrays; triangles must index set vertices and uv must match their count, else the error is logged and the array dropped.</summary>
    public class Mesh : Object
    {
        Vector3[] mVertices = new Vector3[0];
        Vector2[] mUV = new Vector2[0];
        int[] mTriangles = new int[0];

        public Vector3[] vertices { get { return mVertices; } set { mVertices = value ?? new Vector3[0]; } }
        public Vector2[] uv
        {
            get { return mUV; }
            set
            {
                if (value != null && value.Length != mVertices.Length) Debug.LogError("Mesh.uv is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                else mUV = value ?? new Vector2[0];
            }
        }
        public int[] triangles
        {
            get { return mTriangles; }
            set
            {
                foreach (int i in value ?? new int[0])
                    if (i < 0 || i >= mVertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
                mTriangles = value ?? new int[0];
            }
        }
    }
}
