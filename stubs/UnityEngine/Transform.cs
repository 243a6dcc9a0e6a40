// Stand-in for Unity 4's Transform (hierarchy and pose), for a console host.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return p; }
			set
			{
				if ((object)value == p) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if ((object)p != null) p.children.Remove(this);
				p = value;
				if ((object)value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				localScale = (object)value == null ? scale : Vector3.Scale(scale, Inv(value.lossyScale));
				Scene.Refresh(gameObject);
			}
		}

		static Vector3 Inv(Vector3 v) => new Vector3(v.x == 0 ? 0 : 1 / v.x, v.y == 0 ? 0 : 1 / v.y, v.z == 0 ? 0 : 1 / v.z);

		public Vector3 position
		{
			get { return (object)p == null ? localPosition : p.TransformPoint(localPosition); }
			set { localPosition = (object)p == null ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)p == null ? localRotation : p.rotation * localRotation; }
			set { localRotation = (object)p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		/// <summary>
		/// Scales multiply component by component here, so a rotated parent with uneven scale gives
		/// a different value than Unity, which derives lossyScale from the whole world matrix.
		/// </summary>
		public Vector3 lossyScale => (object)p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Transform root { get { Transform t = this; while ((object)t.p != null) t = t.p; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.m_name == part);
				if ((object)t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);

		public Vector3 TransformPoint(Vector3 v)
		{
			v = localPosition + localRotation * Vector3.Scale(localScale, v);
			return (object)p == null ? v : p.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if ((object)p != null) v = p.InverseTransformPoint(v);
			return Vector3.Scale(Inv(localScale), Quaternion.Inverse(localRotation) * (v - localPosition));
		}
	}
}
