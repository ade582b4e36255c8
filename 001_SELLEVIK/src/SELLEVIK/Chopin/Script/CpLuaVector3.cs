/*
 * Wraps a Unity Vector3 as a class so Lua scripts share one vector by reference; scripts reach it
 * only through the static factories because the constructor is private, and SetX, SetY and SetZ
 * change that one instance in place.
 */
using UnityEngine;

namespace SELLEVIK.Chopin.Script
{
	/// <summary>
	/// A Vector3 that scripts hold as an instance; the statics make new vectors and leave their
	/// arguments as they were, except SmoothDamp's velocity.
	/// </summary>
	[CpLuaClass("Vector3")]
	public class CpLuaVector3
	{
		Vector3 vector_;

		CpLuaVector3(Vector3 vector)
		{
			vector_ = vector;
		}

		/// <summary>
		/// Vector3 is a struct, so callers get a copy; changing it does not touch this wrapper.
		/// </summary>
		public Vector3 OriginalVector3
		{
			get { return vector_; }
		}

		public static CpLuaVector3 Create() { return new CpLuaVector3(Vector3.zero); }
		public static CpLuaVector3 CreateFromXYZ(float x, float y, float z) { return new CpLuaVector3(new Vector3(x, y, z)); }
		/// <summary>
		/// The implicit conversion sets z to 0, so (1, 2) becomes (1, 2, 0).
		/// </summary>
		public static CpLuaVector3 CreateFromVector2(Vector2 xy) { return new CpLuaVector3(xy); }
		public static CpLuaVector3 one() { return new CpLuaVector3(Vector3.one); }
		public static CpLuaVector3 right() { return new CpLuaVector3(Vector3.right); }
		public static CpLuaVector3 up() { return new CpLuaVector3(Vector3.up); }
		public static CpLuaVector3 zero() { return new CpLuaVector3(Vector3.zero); }

		/// <summary>
		/// Unsigned degrees from 0 to 180, so right and up give 90 in either order.
		/// </summary>
		public static float Angle(CpLuaVector3 from, CpLuaVector3 to) { return Vector3.Angle(from.vector_, to.vector_); }
		public static CpLuaVector3 ClampMagnitude(CpLuaVector3 vector, float max_length) { return new CpLuaVector3(Vector3.ClampMagnitude(vector.vector_, max_length)); }
		public static float Distance(CpLuaVector3 a, CpLuaVector3 b) { return Vector3.Distance(a.vector_, b.vector_); }
		public static float Dot(CpLuaVector3 lhs, CpLuaVector3 rhs) { return Vector3.Dot(lhs.vector_, rhs.vector_); }
		public static CpLuaVector3 Lerp(CpLuaVector3 from, CpLuaVector3 to, float t) { return new CpLuaVector3(Vector3.Lerp(from.vector_, to.vector_, t)); }
		/// <summary>
		/// Works per axis: Max of (1, 5, 2) and (3, 0, 2) is (3, 5, 2).
		/// </summary>
		public static CpLuaVector3 Max(CpLuaVector3 a, CpLuaVector3 b) { return new CpLuaVector3(Vector3.Max(a.vector_, b.vector_)); }
		public static CpLuaVector3 Min(CpLuaVector3 a, CpLuaVector3 b) { return new CpLuaVector3(Vector3.Min(a.vector_, b.vector_)); }
		/// <summary>
		/// Steps at most max_distance_delta toward target without passing it: from (0, 0, 0) toward
		/// (10, 0, 0) by 3 gives (3, 0, 0).
		/// </summary>
		public static CpLuaVector3 MoveTowards(CpLuaVector3 current, CpLuaVector3 target, float max_distance_delta) { return new CpLuaVector3(Vector3.MoveTowards(current.vector_, target.vector_, max_distance_delta)); }
		public static CpLuaVector3 Scale(CpLuaVector3 a, CpLuaVector3 b) { return new CpLuaVector3(Vector3.Scale(a.vector_, b.vector_)); }

		public static CpLuaVector3 SmoothDamp(CpLuaVector3 current, CpLuaVector3 target, CpLuaVector3 current_velocity, float smooth_time, float max_speed, float delta_time)
		{
			// The new velocity is written back into current_velocity's field, so reusing that
			// object across frames keeps the damping smooth.
			return new CpLuaVector3(Vector3.SmoothDamp(current.vector_, target.vector_, ref current_velocity.vector_, smooth_time, max_speed, delta_time));
		}

		public static CpLuaVector3 Add(CpLuaVector3 a, CpLuaVector3 b) { return new CpLuaVector3(a.vector_ + b.vector_); }
		public static CpLuaVector3 Subtract(CpLuaVector3 a, CpLuaVector3 b) { return new CpLuaVector3(a.vector_ - b.vector_); }
		public static CpLuaVector3 Multiply(CpLuaVector3 a, float d) { return new CpLuaVector3(a.vector_ * d); }
		public static CpLuaVector3 Divide(CpLuaVector3 a, float d) { return new CpLuaVector3(a.vector_ / d); }
		/// <summary>
		/// Unity's == treats nearly equal vectors as equal rather than requiring exact matches.
		/// </summary>
		public static bool Compare(CpLuaVector3 a, CpLuaVector3 b) { return a.vector_ == b.vector_; }

		public float GetX() { return vector_.x; }
		public float GetY() { return vector_.y; }
		public float GetZ() { return vector_.z; }
		public void SetX(float x) { vector_.x = x; }
		public void SetY(float y) { vector_.y = y; }
		public void SetZ(float z) { vector_.z = z; }
		public float GetMagnitude() { return vector_.magnitude; }
		public float GetSqrMagnitude() { return vector_.sqrMagnitude; }
		/// <summary>
		/// (0, 3, 4) normalizes to (0, 0.6, 0.8).
		/// </summary>
		public CpLuaVector3 GetNormalized() { return new CpLuaVector3(vector_.normalized); }
	}
}
