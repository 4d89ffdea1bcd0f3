using UnityEngine;

namespace Example
{
    /// <summary>
    /// What a scene file holds, written as code: objects with their components, parents and poses.
    /// </summary>
    static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, Vector3 localPosition = default, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>A camera tagged MainCamera.</summary>
        public static GameObject Cam(string name, Transform parent = null, Vector3 localPosition = default)
        {
            var go = Obj(name, parent, localPosition);
            go.tag = "MainCamera";
            go.AddComponent<Camera>();
            return go;
        }

        /// <summary>A tappable object: a sphere collider of the given radius.</summary>
        public static GameObject Solid(string name, Transform parent, Vector3 localPosition, float radius, bool trigger = false)
        {
            var go = Obj(name, parent, localPosition);
            var c = go.AddComponent<SphereCollider>();
            c.radius = radius;
            c.isTrigger = trigger;
            return go;
        }
    }
}
