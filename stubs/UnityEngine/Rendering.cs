// Stand-in for the Unity engine (not Unity itself): sprites and their renderers, the camera,
// the screen and the platform. Nothing is drawn; the host prints what would be.
namespace UnityEngine
{
    /// <summary>Art is missing: sprites are named blank placeholders.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX, flipY;
        public int sortingOrder;
        public Vector2 size;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1.2f;

        /// <summary>The enabled camera of the active object tagged MainCamera.</summary>
        public static Camera main => Engine.MainCamera();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, 0);
        }

        /// <summary>For the host: the screen pixel that shows a world point.</summary>
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, 0);
        }
    }

    public static class Screen
    {
        /// <summary>Set by the host.</summary>
        public static int width = 400, height = 240;
    }

    public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;

        /// <summary>There is no browser: the address is logged.</summary>
        public static void OpenURL(string url) => Engine.Log("url " + url);
    }
}
