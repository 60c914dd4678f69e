// Stand-in for Unity's scene components (not Unity): animator parameters, cameras, colliders and 3D
// text keep what the scripts set; nothing is drawn and nothing collides.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) { integers[name] = value; }
        public int GetInteger(string name) { return integers.TryGetValue(name, out int value) ? value : 0; }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>An orthographic projection: the camera's position is the centre of its viewport rect.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float pixelWidth = rect.width * Screen.width, pixelHeight = rect.height * Screen.height;
            float worldHeight = 2f * orthographicSize, worldWidth = worldHeight * pixelWidth / pixelHeight;
            Vector3 centre = transform.position;
            return new Vector3(rect.x * Screen.width + ((position.x - centre.x) / worldWidth + 0.5f) * pixelWidth,
                               rect.y * Screen.height + ((position.y - centre.y) / worldHeight + 0.5f) * pixelHeight,
                               position.z - centre.z);
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public class SphereCollider : Collider
    {
        public float radius;
    }

    public class Font : Object { }
}
