// A stand-in of the Unity engine's Camera, Light and RenderSettings, keeping state only: nothing is rendered; the camera maps screen to world and back with one fixed linear mapping.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The width and height in world units that the whole screen spans, at any depth.</summary>
        public const float ViewWidth = 5.625f;
        public const float ViewHeight = 10f;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>The first enabled Camera on an active GameObject tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                return null;
            }
        }

        // Viewport (0..1 across the screen, z = depth) <-> world: world = position + ((v.x - 0.5) W, (v.y - 0.5) H, v.z).
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (position.x - 0.5f) * ViewWidth,
                               origin.y + (position.y - 0.5f) * ViewHeight,
                               origin.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            return new Vector3((position.x - origin.x) / ViewWidth + 0.5f,
                               (position.y - origin.y) / ViewHeight + 0.5f,
                               position.z - origin.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
        public static Color ambientSkyColor = Color.gray;
        public static Color ambientEquatorColor = Color.gray;
        public static Color ambientGroundColor = Color.gray;
    }
}
