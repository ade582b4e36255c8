/*
 * Exposes Unity's legacy Input class to Lua as static calls under UnityInput, and copies touches
 * into UnityTouch objects. Buttons, keys, mouse and axes forward straight to Input and report the
 * state of the current frame. Touches are read from Input.touches into CpLuaTouch instances. The
 * properties of CpLuaTouch are marked CpLuaIgnoreBindAttribute, and its Get methods read the same
 * fields.
 */
using UnityEngine;

namespace SELLEVIK.Chopin.Script
{
    [CpLuaClass("UnityInput")]
	public class CpLuaInput
	{
		/// <summary>
		/// This private constructor means no instance is built; every member is static.
		/// </summary>
		CpLuaInput() { }

		public static bool GetButton( string button_name ) {
			return Input.GetButton( button_name );
		}
		
		/// <summary>
		/// The Down and Up variants are true only in the frame the state changes, while GetButton
		/// stays true for as long as the button is held.
		/// </summary>
		public static bool GetButtonDown( string button_name ) {
			return Input.GetButtonDown( button_name );
		}
		
		public static bool GetButtonUp( string button_name ) {
			return Input.GetButtonUp( button_name );
		}
		
		public static bool GetKey( string key_name ) {
			return Input.GetKey( key_name );
		}
		
		public static bool GetKeyDown( string key_name ) {
			return Input.GetKeyDown( key_name );
		}
		
		public static bool GetKeyUp( string key_name ) {
			return Input.GetKeyUp( key_name );
		}
		
		/// <summary>
		/// button_num is 0 for the left button, 1 for the right and 2 for the middle.
		/// </summary>
		public static bool GetMouseButton( int button_num ) {
			return Input.GetMouseButton( button_num );
		}
		
		public static bool GetMouseButtonDown( int button_num ) {
			return Input.GetMouseButtonDown( button_num );
		}
		
		public static bool GetMouseButtonUp( int button_num ) {
			return Input.GetMouseButtonUp( button_num );
		}
		
		/// <summary>
		/// Returns the smoothed value of the named input axis, in the range -1 to 1.
		/// </summary>
		public static float GetAxis( string axis_name ) {
			return Input.GetAxis( axis_name );
		}
		
		public static bool GetAnyKey() {
			return Input.anyKey;
		}
		
		public static bool GetAnyKeyDown() {
			return Input.anyKeyDown;
		}

		[CpLuaMultiReturn]
		public static float[] GetMousePosition() {
			// The Vector3 from Input.mousePosition is narrowed to x and y in pixels, with the
			// origin at bottom-left.
			Vector2 pos = Input.mousePosition;
			return new float[] {
				pos.x,
				pos.y
			};
		}

		//------------------------------------------------
		// Touch emulation
		//------------------------------------------------

		public static int GetTouchCount() {
			return Input.touchCount;
		}

		public static CpLuaTouch GetTouch(int index) {
			// index must be below GetTouchCount, or the array access throws.
			Touch touch = Input.touches[index];
			// The phase cast relies on CpLuaTouch.TouchPhase using Unity's TouchPhase numbers,
			// from Began 0 to Canceled 4.
			return (new CpLuaTouch() {
				DeltaPosition = touch.deltaPosition,
				DeltaTime = touch.deltaTime,
				FingerId = touch.fingerId,
				Phase = (CpLuaTouch.TouchPhase)touch.phase,
				Position = touch.position,
				TapCount = touch.tapCount
			});
		}

		public static CpLuaTouch[] GetTouchAll() {

			// The array length is the touch count, so with no touches an empty array is returned.
			CpLuaTouch[] touch_data = new CpLuaTouch[ Input.touchCount ];

			for (int ii=0; ii<Input.touchCount; ++ii ) {
				// Each entry is filled field by field, the same way GetTouch fills a single touch.
				CpLuaTouch temp_data = new CpLuaTouch();

				Touch touch = Input.touches[ii];
				temp_data.DeltaPosition = touch.deltaPosition;
				temp_data.DeltaTime     = touch.deltaTime;
				temp_data.FingerId      = touch.fingerId;
				temp_data.Phase         = (CpLuaTouch.TouchPhase)touch.phase;
				temp_data.Position      = touch.position;
				temp_data.TapCount      = touch.tapCount;

				touch_data[ii] = temp_data;
			}

			return touch_data;
		}
	}

	[CpLuaClass("UnityTouch")]
	public class CpLuaTouch
	{
		[CpLuaIgnoreBindAttribute]
		public Vector2 DeltaPosition {
			get { return delta_position_; }
			set { delta_position_ = value; }
		}
		[CpLuaIgnoreBindAttribute]
		public float DeltaTime {
			get { return delta_time_; }
			set { delta_time_ = value; }
		}
		[CpLuaIgnoreBindAttribute]
		public int FingerId {
			get { return finger_id_; }
			set { finger_id_ = value; }
		}
		[CpLuaIgnoreBindAttribute]
		public TouchPhase Phase {
			get { return phase_; }
			set { phase_ = value; }
		}
		[CpLuaIgnoreBindAttribute]
		public Vector2 Position {
			get { return position_; }
			set { position_ = value; }
		}
		[CpLuaIgnoreBindAttribute]
		public int TapCount {
			get { return tap_count_; }
			set { tap_count_ = value; }
		}

		Vector2 delta_position_ = Vector2.zero;
		float delta_time_ = 0;
		int finger_id_ = 0;
		/// <summary>
		/// A fresh touch reports Ended, with zero position and delta, until its fields are set.
		/// </summary>
		TouchPhase phase_ = TouchPhase.Ended;
		Vector2 position_ = Vector2.zero;
		int tap_count_ = 0;

		public enum TouchPhase {
			Began = 0,
			Moved = 1,
			Stationary = 2,
			Ended = 3,
			Canceled = 4
		}

		/// <summary>
		/// Returns two floats, x then y.
		/// </summary>
		[CpLuaMultiReturn]
		public float[] GetDeltaPosition() {
			return new float[] { delta_position_.x, delta_position_.y };
		}
		public float GetDeltaTime() { return delta_time_; }
		public int GetFingerId() { return finger_id_; }
		public TouchPhase GetPhase() { return phase_; }
		[CpLuaMultiReturn]
		public float[] GetPosition() {
			return new float[] { position_.x, position_.y };
		}
		public int GetTapCount() { return tap_count_; }
	}
}
