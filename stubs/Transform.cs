// Stand-in for Unity's Transform and RectTransform: a parent chain of local position, rotation and scale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform root => _parent is null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            var ps = p is null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
        }

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return _parent is null ? q : _parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(localRotation) * ((_parent is null ? p : _parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        /// <summary>A child by name, or a path of names split by '/'.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        /// <summary>This object and every object below it, depth first.</summary>
        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return gameObject;
            foreach (var c in children.ToList())
                foreach (var g in c.Hierarchy()) yield return g;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax = Vector2.one;
        /// <summary>
        /// The anchored position is stored on its own: it neither moves localPosition nor takes the
        /// anchors into account. In Unity, setting anchoredPosition moves the transform relative to
        /// its anchors.
        /// </summary>
        public Vector3 anchoredPosition3D;
        public Vector2 anchoredPosition { get => anchoredPosition3D; set => anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z); }
    }
}
