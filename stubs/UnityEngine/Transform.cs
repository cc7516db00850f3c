// Stand-in for Unity's Transform and RectTransform: a tree of local positions, scales and Euler
// angles (no world space is needed by the scripts).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform parentTran;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Quaternion rotation
        {
            set { localEulerAngles = value.euler; }
        }

        public Transform parent { get { return parentTran; } set { SetParent(value); } }
        public Transform root { get { return parentTran == null ? this : parentTran.root; } }

        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            Detach();
            if (newParent == null) { gameObject.inScene = true; Engine.roots.Add(gameObject); }
            else { parentTran = newParent; newParent.children.Add(this); }
            if (was != gameObject.activeInHierarchy) gameObject.ChangeActive(!was);
        }

        internal void Detach()
        {
            if (parentTran != null) parentTran.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTran = null;
        }

        /// <summary>
        /// Looks only at direct children and takes no slash path, unlike Unity's Find, which
        /// follows paths such as "a/b".
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        /// <summary>
        /// Ignores relativeTo and adds the angles to the local Euler angles, where Unity composes
        /// rotations in the given space.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) { localEulerAngles += eulers; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>This transform and all below it, depth first; with activeOnly, the part that is active in the hierarchy.</summary>
        internal IEnumerable<Transform> Subtree(bool activeOnly = false)
        {
            yield return this;
            foreach (var c in children.ToList())
                if (!activeOnly || c.gameObject.activeSelf)
                    foreach (var t in c.Subtree(activeOnly)) yield return t;
        }

        internal T[] ComponentsBelow<T>()
        {
            return Subtree(true).SelectMany(t => t.gameObject.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }
    }

    public class RectTransform : Transform { }
}
