// Stand-in for Unity's engine (UnityEngine): written from what src/ calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = Quaternion.Fix(value); } }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT is null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT is null ? Quaternion.Fix(value) : Quaternion.Fix(Quaternion.Inverse(parentT.rotation) * Quaternion.Fix(value)); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent { get { return parentT; } set { SetParent(value); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (!(parentT is null)) parentT.children.RemoveAll(t => ReferenceEquals(t, this));
            parentT = p;
            if (!(p is null)) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            EngineHost.ActiveChanged(gameObject, was);
        }

        // Path of child names, e.g. "a/b"; inactive children count.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScale, p);
            return parentT is null ? inParent : parentT.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentT is null ? p : parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
            Vector3 s = localScale;
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        internal virtual void CopyPose(Transform src)
        {
            localPos = src.localPos;
            localRot = src.localRot;
            localScale = src.localScale;
        }

        // A RectTransform replacing this one on its object keeps its place in the hierarchy.
        internal void TakeOver(Transform old)
        {
            CopyPose(old);
            parentT = old.parentT;
            children = old.children;
            if (!(parentT is null)) parentT.children[parentT.children.FindIndex(t => ReferenceEquals(t, old))] = this;
            foreach (var c in children) c.parentT = this;
        }
    }

    public class RectTransform : Transform
    {
        // Stand-in: the rectangle in screen pixels, set by the scene's builder.
        public Rect screenRect;

        internal override void CopyPose(Transform src)
        {
            base.CopyPose(src);
            if (src is RectTransform r) screenRect = r.screenRect;
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            // Tests only the stored screenRect in this stub, unlike Unity, which works the
            // rectangle out from the RectTransform's corners in world space.
            return rect.screenRect.Contains(screenPoint);
        }
    }
}
