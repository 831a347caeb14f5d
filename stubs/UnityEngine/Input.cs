// Stand-in for Unity's mouse input, screen, camera, 2D physics ray test and cursor, written for
// this project's callers; it is not Unity. The host sets the mouse with SetMouse.
namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] itsNextHeld = new bool[3];
        static readonly bool[] itsHeld = new bool[3];
        static readonly bool[] itsDown = new bool[3];

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// For the host: where the mouse is and which buttons are held from the next frame on.
        /// </summary>
        public static void SetMouse(Vector3 thePosition, int theButton, bool theHeld)
        {
            mousePosition = thePosition;
            itsNextHeld[theButton] = theHeld;
        }

        public static bool GetMouseButtonDown(int theButton)
        {
            return itsDown[theButton];
        }

        public static bool GetMouseButton(int theButton)
        {
            return itsHeld[theButton];
        }

        internal static void NextFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                itsDown[i] = itsNextHeld[i] && !itsHeld[i];
                itsHeld[i] = itsNextHeld[i];
            }
        }

        internal static void Reset()
        {
            mousePosition = new Vector3(-1f, -1f, 0f);
            for (int i = 0; i < 3; i++)
            {
                itsNextHeld[i] = itsHeld[i] = itsDown[i] = false;
            }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 960; }
        }

        public static int height
        {
            get { return 640; }
        }
    }

    /// <summary>
    /// An orthographic camera looking along z from its position.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return Engine.itsObjects.Find(o => o.activeInHierarchy && o.GetComponent<Camera>() != null)?.GetComponent<Camera>(); }
        }

        public Vector3 ScreenToViewportPoint(Vector3 thePosition)
        {
            return new Vector3(thePosition.x / Screen.width, thePosition.y / Screen.height, thePosition.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 thePosition)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 center = transform.position;
            return new Vector3(center.x + (thePosition.x - Screen.width / 2f) * unit,
                               center.y + (thePosition.y - Screen.height / 2f) * unit, center.z + thePosition.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 thePosition)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 center = transform.position;
            return new Vector3((thePosition.x - center.x) / unit + Screen.width / 2f,
                               (thePosition.y - center.y) / unit + Screen.height / 2f, thePosition.z - center.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only the zero direction is used here: the hit is the box that holds the point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 theOrigin, Vector2 theDirection)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (GameObject theObject in Engine.itsObjects)
            {
                BoxCollider2D box = theObject.GetComponent<BoxCollider2D>();
                if (box != null && box.enabled && theObject.activeInHierarchy)
                {
                    Vector3 center = theObject.transform.position;
                    float dx = theOrigin.x - center.x - box.offset.x;
                    float dy = theOrigin.y - center.y - box.offset.y;
                    if (-box.size.x / 2f <= dx && dx < box.size.x / 2f && -box.size.y / 2f <= dy && dy < box.size.y / 2f)
                    {
                        hit.collider = box;
                        break;
                    }
                }
            }
            return hit;
        }
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        /// <summary>
        /// For the host: the cursor texture now in use, null for the system's own.
        /// </summary>
        public static Texture2D current;

        public static void SetCursor(Texture2D theTexture, Vector2 theHotspot, CursorMode theMode)
        {
            current = theTexture;
        }
    }
}
