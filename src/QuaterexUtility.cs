using UnityEngine;

/// <summary>
/// Geometry between window points (0..1 across the screen) and cameras, for QuaterexScreenStack.
/// </summary>
public static class QuaterexUtility
{
    /// <summary>
    /// Window points cast through the camera onto the plane. Without stretch the points are first fitted into
    /// the screen's own rect of the camera's aspect.
    /// </summary>
    public static WindowToPlaneProjection ProjectWindowPointsToCamera(Plane plane, Camera camera, bool stretch)
    {
        return new WindowToPlaneProjection(plane, camera, stretch);
    }

    /// <summary>
    /// Points seen by the UI camera, given back as window points of the main camera.
    /// </summary>
    public static PlaneToWindowMapping WindowPointsPlaneMap2WorldPointsPlane(Camera mainCamera, Camera uiCamera)
    {
        return new PlaneToWindowMapping(mainCamera != null ? mainCamera : uiCamera);
    }

    public static Bounds GetBoundsFromPoints(Vector3[] points)
    {
        Bounds bounds = new Bounds(points[0], Vector3.zero);
        foreach (Vector3 point in points)
        {
            bounds.Encapsulate(point);
        }
        return bounds;
    }

    /// <summary>
    /// The largest rect of the given width/height ratio centred in the window, in window points; a ratio of 0
    /// or less gives the whole window.
    /// </summary>
    public static Rect GetOwnRectByGivenAspectRatio(float aspectRatio)
    {
        float screenRatio = (float)Screen.width / Screen.height;
        if (aspectRatio <= 0f || Mathf.Approximately(aspectRatio, screenRatio))
        {
            return new Rect(0f, 0f, 1f, 1f);
        }
        if (aspectRatio < screenRatio)
        {
            float width = aspectRatio / screenRatio;
            return new Rect((1f - width) / 2f, 0f, width, 1f);
        }
        float height = screenRatio / aspectRatio;
        return new Rect(0f, (1f - height) / 2f, 1f, height);
    }

    public class WindowToPlaneProjection
    {
        private readonly Plane _plane;
        private readonly Camera _camera;
        private readonly Rect _rect;

        internal WindowToPlaneProjection(Plane plane, Camera camera, bool stretch)
        {
            _plane = plane;
            _camera = camera;
            _rect = stretch ? new Rect(0f, 0f, 1f, 1f) : GetOwnRectByGivenAspectRatio(camera.aspect);
        }

        public Vector3[] GetCameraPositionsFromWindowPoints(Vector3[] windowPoints)
        {
            Vector3[] result = new Vector3[windowPoints.Length];
            for (int i = 0; i < windowPoints.Length; i++)
            {
                Vector3 p = new Vector3(_rect.x + windowPoints[i].x * _rect.width, _rect.y + windowPoints[i].y * _rect.height, 0f);
                Ray ray = _camera.ViewportPointToRay(p);
                float distance;
                _plane.Raycast(ray, out distance);
                result[i] = ray.GetPoint(distance);
            }
            return result;
        }
    }

    public class PlaneToWindowMapping
    {
        private readonly Camera _camera;

        internal PlaneToWindowMapping(Camera camera)
        {
            _camera = camera;
        }

        public Vector3[] GetWorldPointsFromWindowPoints(Vector3[] points)
        {
            Vector3[] result = new Vector3[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                result[i] = _camera.WorldToViewportPoint(points[i]);
            }
            return result;
        }
    }
}
