// Stand-in for UnityEngine.Transform (hierarchy, sibling order, TRS composed through parents).
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An out-of-range index throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			for (Transform t = p; t != null; t = t.parentT) if (t == this) return;
			Vector3 pos = position, scl = lossyScale;
			Quaternion rot = rotation;
			GameObject g = gameObject;
			bool was = g.activeInHierarchy;
			Siblings.Remove(this);
			parentT = p;
			if (p == null && g.isTemplate == false) World.roots.Add(this);
			else if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			}
			bool now = g.activeInHierarchy;
			if (was != now) Lifecycle.ActivityChanged(g, now);
		}

		internal List<Transform> Siblings { get { return parentT != null ? parentT.children : World.roots; } }

		public int GetSiblingIndex() { return Siblings.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			List<Transform> s = Siblings;
			if (!s.Remove(this)) return;
			s.Insert(index < 0 ? 0 : index > s.Count ? s.Count : index, this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get
			{
				Vector3 p = localPos;
				for (Transform t = parentT; t != null; t = t.parentT) p = t.localPos + t.localRot * Vector3.Scale(t.localScl, p);
				return p;
			}
			set { localPos = parentT == null ? value : parentT.ToLocal(value); }
		}

		Vector3 ToLocal(Vector3 world)
		{
			Vector3 p = parentT == null ? world : parentT.ToLocal(world);
			p = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
		}

		public Quaternion rotation
		{
			get
			{
				Quaternion q = localRot;
				for (Transform t = parentT; t != null; t = t.parentT) q = t.localRot * q;
				return q;
			}
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScl;
				for (Transform t = parentT; t != null; t = t.parentT) s = Vector3.Scale(t.localScl, s);
				return s;
			}
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// Scene (non-UI) objects show their local pose on the screen print; rotations as Euler degrees.
		internal override void Describe(StringBuilder sb)
		{
			if (this is RectTransform) return;
			if (localPos.x != 0f || localPos.y != 0f || localPos.z != 0f)
				sb.Append(" pos=(").Append(Graphic.Num(localPos.x)).Append(',').Append(Graphic.Num(localPos.y)).Append(',').Append(Graphic.Num(localPos.z)).Append(')');
			if (localRot.x != 0f || localRot.y != 0f || localRot.z != 0f)
			{
				Vector3 e = localRot.eulerAngles;
				sb.Append(" rot=(").Append(Deg(e.x)).Append(',').Append(Deg(e.y)).Append(',').Append(Deg(e.z)).Append(')');
			}
		}

		static string Deg(float d) { return d.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture); }
	}
}
