// Stand-in for the Unity engine (UnityEngine): Transform, the object tree with local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 m_localPosition = Vector3.zero;
        private Quaternion m_localRotation = Quaternion.identity;
        private Vector3 m_localScale = Vector3.one;

        public Vector3 localPosition { get { return this.m_localPosition; } set { this.m_localPosition = value; } }
        public Quaternion localRotation { get { return this.m_localRotation; } set { this.m_localRotation = value; } }
        public Vector3 localScale { get { return this.m_localScale; } set { this.m_localScale = value; } }
        public Vector3 localEulerAngles { get { return this.m_localRotation.eulerAngles; } set { this.m_localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return this.m_parent == null ? this.m_localPosition : this.m_parent.TransformPoint(this.m_localPosition); }
            set { this.m_localPosition = this.m_parent == null ? value : this.m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return this.m_parent == null ? this.m_localRotation : this.m_parent.rotation * this.m_localRotation; }
            set { this.m_localRotation = this.m_parent == null ? value : Quaternion.Inverse(this.m_parent.rotation) * value; }
        }

        /// <summary>
        /// Multiplies the scales up the chain axis by axis and leaves rotation out; Unity's
        /// lossyScale also folds in parent rotations, so the two differ under a rotated parent with
        /// a non-uniform scale.
        /// </summary>
        public Vector3 lossyScale { get { return this.m_parent == null ? this.m_localScale : Vector3.Scale(this.m_parent.lossyScale, this.m_localScale); } }

        /// <summary>
        /// Unity's TransformPoint applies the full matrix, including skew from such parents; this
        /// stub scales by lossyScale, then rotates and moves.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return this.position + this.rotation * Vector3.Scale(this.lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = this.lossyScale;
            Vector3 v = Quaternion.Inverse(this.rotation) * (p - this.position);
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public void Rotate(Vector3 eulers) { this.m_localRotation = this.m_localRotation * Quaternion.Euler(eulers); }

        public Transform parent
        {
            get { return this.m_parent; }
            set { this.SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public void SetParent(Transform p) { this.SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this.m_parent)
            {
                return;
            }
            Vector3 pos = this.position;
            Quaternion rot = this.rotation;
            Vector3 scale = this.lossyScale;
            GameObject go = this.m_gameObject;
            bool before = go.activeInHierarchy;
            if (this.m_parent != null)
            {
                this.m_parent.children.Remove(this);
            }
            else
            {
                EngineLoop.roots.Remove(go);
            }
            this.m_parent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else if (go.inScene)
            {
                EngineLoop.roots.Add(go);
            }
            if (worldPositionStays)
            {
                this.position = pos;
                this.rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                this.m_localScale = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
            }
            EngineLoop.ActiveChanged(go, before);
        }

        public int childCount { get { return this.children.Count; } }
        public int GetChildCount() { return this.children.Count; }
        public Transform GetChild(int index) { return this.children[index]; }

        // "a/b" walks child names; inside a placeholder a missing child is made blank.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = t.children.Find(c => !c.destroyed && c.name == part);
                if (next == null && t.m_gameObject.placeholder)
                {
                    next = EngineLoop.BlankChild(t.m_gameObject, part).transform;
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) { return this.Find(path); }

        public IEnumerator GetEnumerator() { return this.children.ToArray().GetEnumerator(); }
    }
}
