// Stand-in for the ARKit plugin (UnityEngine.XR.iOS) and the phone's AR, a device: written from what src/ calls; not the plugin's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.XR.iOS
{
    public struct ARPoint
    {
        public double x;
        public double y;
    }

    // Every plane the host adds is horizontal, existing and unbounded, so each type finds it.
    public enum ARHitTestResultType
    {
        ARHitTestResultTypeHorizontalPlane,
        ARHitTestResultTypeExistingPlane,
        ARHitTestResultTypeExistingPlaneUsingExtent,
    }

    public struct ARHitTestResult
    {
        public Matrix4x4 worldTransform;
    }

    public enum UnityARAlignment { UnityARAlignmentGravity }

    [Flags]
    public enum UnityARSessionRunOption
    {
        ARSessionRunOptionResetTracking = 1,
        ARSessionRunOptionRemoveExistingAnchors = 2,
    }

    public struct ARKitSessionConfiguration
    {
        public ARKitSessionConfiguration(UnityARAlignment alignment, bool getPointCloudData, bool enableLightEstimation) { }
    }

    public static class UnityARMatrixOps
    {
        public static Vector3 GetPosition(Matrix4x4 matrix)
        {
            return new Vector3(matrix.m03, matrix.m13, matrix.m23);
        }
    }

    public class UnityARSessionNativeInterface
    {
        static readonly UnityARSessionNativeInterface session = new UnityARSessionNativeInterface();
        static readonly List<float> planes = new List<float>();   // heights of the horizontal planes found
        static bool paused;

        public static UnityARSessionNativeInterface GetARSessionNativeInterface() { return session; }

        // Host: the device has found an unbounded horizontal plane at height y.
        public static void HostAddPlane(float y) { planes.Add(y); }

        public static void HostReset() { planes.Clear(); paused = false; }

        // Nearest first: the camera's ray through the viewport point, onto every plane in front of it.
        public List<ARHitTestResult> HitTest(ARPoint point, ARHitTestResultType types)
        {
            var results = new List<ARHitTestResult>();
            if (paused) return results;
            Ray ray = Camera.main.ViewportPointToRay(new Vector3((float)point.x, (float)point.y, 0));
            foreach (float y in planes)
            {
                if (ray.direction.y == 0) continue;
                float d = (y - ray.origin.y) / ray.direction.y;
                if (d <= 0) continue;
                Vector3 hit = ray.origin + ray.direction * d;
                results.Add(new ARHitTestResult { worldTransform = Matrix4x4.Translate(hit) });
            }
            results.Sort((a, b) => (UnityARMatrixOps.GetPosition(a.worldTransform) - ray.origin).sqrMagnitude
                .CompareTo((UnityARMatrixOps.GetPosition(b.worldTransform) - ray.origin).sqrMagnitude));
            return results;
        }

        public void Pause() { paused = true; }

        public void RunWithConfigAndOptions(ARKitSessionConfiguration config, UnityARSessionRunOption runOptions)
        {
            if ((runOptions & UnityARSessionRunOption.ARSessionRunOptionRemoveExistingAnchors) != 0) planes.Clear();
            paused = false;
        }
    }
}
