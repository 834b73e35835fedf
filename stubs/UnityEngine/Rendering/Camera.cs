// Stand-in for UnityEngine.Camera: a perspective (or orthographic) camera on its Transform that maps between world and
// screen points by Screen's size; nothing is rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Cameras are only added to this list and never removed, so main keeps seeing destroyed or
    /// unused cameras unless the truth test on c rules them out.
    /// </summary>
    public class Camera : Behaviour
    {
        private static readonly List<Camera> s_Cameras = new List<Camera>();

        public Camera()
        {
            s_Cameras.Add(this);
        }

        public static Camera main
            => s_Cameras.FirstOrDefault(c => c && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera"));

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float depth { get; set; }

        public Color backgroundColor { get; set; } = Color.black;

        public RenderTexture targetTexture { get; set; }

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// pixelWidth and pixelHeight always come from Screen, even when targetTexture is set,
        /// unlike Unity, which measures the render texture.
        /// </summary>
        public int pixelWidth => (int)(Screen.width * rect.width);

        public int pixelHeight => (int)(Screen.height * rect.height);

        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                // Camera space looks down -z, as in Unity.
                var m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                var flip = Matrix4x4.Scale(new Vector3(1f, 1f, -1f));
                return flip * m;
            }
        }

        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;

        public Matrix4x4 projectionMatrix
        {
            get
            {
                var m = new Matrix4x4();
                var near = nearClipPlane;
                var far = farClipPlane;
                if (orthographic)
                {
                    var h = orthographicSize;
                    var w = h * aspect;
                    m.m00 = 1f / w;
                    m.m11 = 1f / h;
                    m.m22 = -2f / (far - near);
                    m.m23 = -(far + near) / (far - near);
                    m.m33 = 1f;
                    return m;
                }
                var f = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
                m.m00 = f / aspect;
                m.m11 = f;
                m.m22 = -(far + near) / (far - near);
                m.m23 = -2f * far * near / (far - near);
                m.m32 = -1f;
                return m;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var view = worldToCameraMatrix.MultiplyPoint3x4(position);
            var clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
            var w = clip.w != 0f ? clip.w : 1f;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var ndc = new Vector3(position.x * 2f - 1f, position.y * 2f - 1f, 0f);
            var inv = projectionMatrix.inverse;
            // Point on the near plane and far plane in camera space, then along the ray at distance z.
            var nearPoint = inv.MultiplyPoint(new Vector3(ndc.x, ndc.y, -1f));
            var farPoint = inv.MultiplyPoint(new Vector3(ndc.x, ndc.y, 1f));
            var dir = farPoint - nearPoint;
            var t = Mathf.Approximately(dir.z, 0f) ? 0f : (-position.z - nearPoint.z) / dir.z;
            var cam = nearPoint + dir * t;
            return cameraToWorldMatrix.MultiplyPoint3x4(cam);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
            => ViewportToWorldPoint(new Vector3(position.x / Mathf.Max(1, pixelWidth), position.y / Mathf.Max(1, pixelHeight), position.z));

        public Vector3 ScreenToViewportPoint(Vector3 position)
            => new Vector3(position.x / Mathf.Max(1, pixelWidth), position.y / Mathf.Max(1, pixelHeight), position.z);

        public Ray ViewportPointToRay(Vector3 position)
        {
            var origin = orthographic ? ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)) : transform.position;
            var far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(origin, far - origin);
        }

        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(ScreenToViewportPoint(pos));

        /// <summary>
        /// Empty here: nothing is drawn, unlike Unity, which renders the camera on demand.
        /// </summary>
        public void Render() { }
    }
}
