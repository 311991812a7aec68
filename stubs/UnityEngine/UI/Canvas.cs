// Stand-in for Unity's UI-side engine types (namespace UnityEngine): Canvas, CanvasGroup, UIVertex, the text
// enums and RectTransformUtility for a screen-space-overlay canvas, where a screen point is a world point.
// Camera is only named here (empty partial), so that the UI signatures can take one; the camera is the engine's.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public partial class Camera : Behaviour { }

    public sealed partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    public sealed partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
        public static UIVertex simpleVert = new UIVertex
        {
            normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f), color = new Color32(255, 255, 255, 255)
        };
    }

    public static partial class RectTransformUtility
    {
        // The point in the rectangle's plane under the screen point (overlay canvas: screen = world).
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
