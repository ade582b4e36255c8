/*
 * Wraps a Unity Vector2 in a class so Lua scripts share one vector by reference; the constructor
 * is private, so scripts get instances only from the static factories, and SetX and SetY change
 * that shared instance in place.
 */
using UnityEngine;

namespace SELLEVIK.Chopin.Script
{
	/// <summary>
	/// A Vector2 that scripts hold as an instance; the statics make new vectors and leave their
	/// arguments as they were, except SmoothDamp's velocity.
	/// </summary>
	[CpLuaClass("Vector2")]
	public class CpLuaVector2
	{
		Vector2 vector_;

		CpLuaVector2(Vector2 vector)
		{
			vector_ = vector;
		}

		/// <summary>
		/// Vector2 is a struct, so this hands out a copy, and editing the copy leaves the wrapper
		/// unchanged.
		/// </summary>
		public Vector2 OriginalVector2
		{
			get { return vector_; }
		}

		public static CpLuaVector2 Create() { return new CpLuaVector2(Vector2.zero); }
		public static CpLuaVector2 CreateFromXY(float x, float y) { return new CpLuaVector2(new Vector2(x, y)); }
		/// <summary>
		/// The implicit conversion drops z, so (1, 2, 3) becomes (1, 2).
		/// </summary>
		public static CpLuaVector2 CreateFromVector3(Vector3 xyz) { return new CpLuaVector2(xyz); }
		public static CpLuaVector2 one() { return new CpLuaVector2(Vector2.one); }
		public static CpLuaVector2 right() { return new CpLuaVector2(Vector2.right); }
		public static CpLuaVector2 up() { return new CpLuaVector2(Vector2.up); }
		public static CpLuaVector2 zero() { return new CpLuaVector2(Vector2.zero); }

		public static float Angle(CpLuaVector2 from, CpLuaVector2 to) { return Vector2.Angle(from.vector_, to.vector_); }
		/// <summary>
		/// (3, 4) has length 5, so a max_length of 2 scales it to (1.2, 1.6); shorter vectors come
		/// back unchanged.
		/// </summary>
		public static CpLuaVector2 ClampMagnitude(CpLuaVector2 vector, float max_length) { return new CpLuaVector2(Vector2.ClampMagnitude(vector.vector_, max_length)); }
		public static float Distance(CpLuaVector2 a, CpLuaVector2 b) { return Vector2.Distance(a.vector_, b.vector_); }
		public static float Dot(CpLuaVector2 lhs, CpLuaVector2 rhs) { return Vector2.Dot(lhs.vector_, rhs.vector_); }
		/// <summary>
		/// Unity clamps t to 0..1: from (0, 0) to (10, 0), t of 0.25 gives (2.5, 0) and t of 2
		/// gives (10, 0).
		/// </summary>
		public static CpLuaVector2 Lerp(CpLuaVector2 from, CpLuaVector2 to, float t) { return new CpLuaVector2(Vector2.Lerp(from.vector_, to.vector_, t)); }
		public static CpLuaVector2 Max(CpLuaVector2 a, CpLuaVector2 b) { return new CpLuaVector2(Vector2.Max(a.vector_, b.vector_)); }
		public static CpLuaVector2 Min(CpLuaVector2 a, CpLuaVector2 b) { return new CpLuaVector2(Vector2.Min(a.vector_, b.vector_)); }
		public static CpLuaVector2 MoveTowards(CpLuaVector2 current, CpLuaVector2 target, float max_distance_delta) { return new CpLuaVector2(Vector2.MoveTowards(current.vector_, target.vector_, max_distance_delta)); }
		public static CpLuaVector2 Scale(CpLuaVector2 a, CpLuaVector2 b) { return new CpLuaVector2(Vector2.Scale(a.vector_, b.vector_)); }

		public static CpLuaVector2 SmoothDamp(CpLuaVector2 current, CpLuaVector2 target, CpLuaVector2 current_velocity, float smooth_time, float max_speed, float delta_time)
		{
			// The ref writes the new velocity into current_velocity's own field, so a script must
			// pass the same velocity object on each call for the damping to carry over.
			return new CpLuaVector2(Vector2.SmoothDamp(current.vector_, target.vector_, ref current_velocity.vector_, smooth_time, max_speed, delta_time));
		}

		public static CpLuaVector2 Add(CpLuaVector2 a, CpLuaVector2 b) { return new CpLuaVector2(a.vector_ + b.vector_); }
		public static CpLuaVector2 Subtract(CpLuaVector2 a, CpLuaVector2 b) { return new CpLuaVector2(a.vector_ - b.vector_); }
		public static CpLuaVector2 Multiply(CpLuaVector2 a, float d) { return new CpLuaVector2(a.vector_ * d); }
		public static CpLuaVector2 Divide(CpLuaVector2 a, float d) { return new CpLuaVector2(a.vector_ / d); }
		/// <summary>
		/// Unity's == counts nearly equal vectors as equal, not only exact matches.
		/// </summary>
		public static bool Compare(CpLuaVector2 a, CpLuaVector2 b) { return a.vector_ == b.vector_; }

		public float GetX() { return vector_.x; }
		public float GetY() { return vector_.y; }
		public void SetX(float x) { vector_.x = x; }
		public void SetY(float y) { vector_.y = y; }
		public float GetMagnitude() { return vector_.magnitude; }
		public float GetSqrMagnitude() { return vector_.sqrMagnitude; }
		/// <summary>
		/// For (3, 4) this is (0.6, 0.8), while GetMagnitude gives 5 and GetSqrMagnitude 25.
		/// </summary>
		public CpLuaVector2 GetNormalized() { return new CpLuaVector2(vector_.normalized); }
	}
}
