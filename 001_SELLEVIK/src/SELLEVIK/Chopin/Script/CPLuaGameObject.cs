/*
 * Wraps a Unity GameObject for Lua under the name UnityGameObject, keeping the object and its
 * Transform in step so that either one can be swapped. Static factories create, copy, load or find
 * scene objects and return a new wrapper, or null when nothing is found. Instance methods forward
 * to the Transform for moving, rotating, scaling and resetting, and they return early once the
 * wrapper has been destroyed. Getters marked CpLuaMultiReturn hand back plain float arrays, which
 * are zeros when the object is gone. Collider helpers at the end act on whichever collider
 * components the object carries.
 */
using UnityEngine;

namespace SELLEVIK.Chopin.Script
{
	[CpLuaClass("UnityGameObject")]
	public class CpLuaGameObject
	{
		/// <summary>
		/// These two fields are set and cleared together: the constructor sets both, either
		/// property setter sets both, and Destroy or DestroyImmediate clears both.
		/// </summary>
		GameObject gameobject_ = null;
		Transform transform_ = null;

		/// <summary>
		/// The parameterless constructor leaves both fields null; wrappers are built through the
		/// public constructor or the static factories.
		/// </summary>
		CpLuaGameObject() { }

		public CpLuaGameObject(GameObject gameobject)
		{
			gameobject_ = gameobject;
			transform_ = gameobject_.transform;
		}

		public GameObject OriginalGameObject
		{
			get { return gameobject_; }
			set
			{
				// A null value is ignored, so the wrapper keeps its current object.
				if(value == null) return;
                gameobject_ = value;
				transform_ = gameobject_.transform;
			}
		}

        public Transform OriginalTransform
		{
			get { return transform_; }
			set
			{
				if(value == null) return;
				transform_ = value;
				gameobject_ = transform_.gameObject;
			}
		}

		public string Tag
		{
			get { return gameobject_.tag; }
			set { gameobject_.tag = value; }
		}

		public string Name
		{
			get { return gameobject_.name; }
			set { gameobject_.name = value; }
		}

		public bool Active
		{
			get { return gameobject_.activeSelf; }
			set { gameobject_.SetActive(value); }
		}

		public CpLuaGameObject Parent
		{
			// Each read builds a new wrapper, so two reads give two distinct objects for the same
			// parent.
			get { return transform_.parent != null ? new CpLuaGameObject(transform_.parent.gameObject) : null; }
			// A null or destroyed wrapper sets the parent to null, which moves this object to the
			// scene root.
			set { transform_.parent = ( value != null && value.transform_ != null ) ? value.transform_ : null; }
		}

		//------------------------------------------------
		// Ctor & Dtor
		//------------------------------------------------
		public static CpLuaGameObject Create(string name)
		{
			return new CpLuaGameObject( new GameObject(name) );
		}

		public enum PrimitiveType
		{
			Sphere        = 0,
			Capsule       = 1,
			Cylinder      = 2,
			Cube          = 3,
			Plane         = 4,
			Quad          = 5
		}

		public static CpLuaGameObject CreatePrimitive(string name, PrimitiveType primitive_type)
		{
			// The local enum uses the same numbers as UnityEngine.PrimitiveType, so the cast maps
			// by value; for example, Cube 3 becomes Unity's Cube.
			UnityEngine.PrimitiveType use_typ = (UnityEngine.PrimitiveType)primitive_type;
			GameObject go = GameObject.CreatePrimitive( use_typ );
			go.name = name;
			return new CpLuaGameObject( go );
		}

		public static CpLuaGameObject CreateFromResources(string resource_path)
		{
			// The loaded prefab is not wrapped directly; a clone is instantiated and wrapped
			// instead.
			GameObject copyobj = Resources.Load<GameObject>( resource_path );

			if( copyobj == null )
				return null;

			return new CpLuaGameObject( Object.Instantiate( copyobj ) );
		}

		public static CpLuaGameObject Copy(GameObject gobj, string name)
		{
			if( gobj == null )
				return null;

			GameObject noew_object = Object.Instantiate( gobj );
			// A null or empty name keeps the name that Unity gives the clone.
			if( string.IsNullOrEmpty( name ) == false )
			{
				noew_object.name = name;
			}

			return new CpLuaGameObject( noew_object );
		}

		public static CpLuaGameObject Find(string name_path)
		{
			GameObject gobj = GameObject.Find( name_path );

			if( gobj == null )
				return null;

			return new CpLuaGameObject( gobj );
		}

		public static CpLuaGameObject FindWithTag(string tag_name)
		{
			GameObject gobj = GameObject.FindWithTag( tag_name );

			if( gobj == null )
				return null;

			return new CpLuaGameObject( gobj );
		}

		public static CpLuaGameObject[] FindWithTagAll(string tag_name)
		{
			// When no object has the tag, the result is an empty wrapper array.
			GameObject[] gobjs = GameObject.FindGameObjectsWithTag( tag_name );

			int gobj_len = gobjs.Length;

			CpLuaGameObject[] lua_obj_objs = new CpLuaGameObject[gobj_len];

			for (int ii=0; ii<gobj_len; ++ii) {
				lua_obj_objs[ii] = new CpLuaGameObject( gobjs[ii] );
			}

			return lua_obj_objs;
		}

		/// <summary>
		/// Object.Destroy removes the object later in the frame, but the wrapper drops its
		/// references at once, so later calls on it do nothing.
		/// </summary>
		public void Destroy()
		{
			if(gameobject_ == null)
				return;
			Object.Destroy( gameobject_ );
			gameobject_ = null;
            transform_ = null;
		}

		/// <summary>
		/// Removes the object at once instead of later in the frame.
		/// </summary>
		public void DestroyImmediate()
		{
			if(gameobject_ == null)
				return;
			Object.DestroyImmediate( gameobject_ );
			gameobject_ = null;
			transform_ = null;
		}

		/// <summary>
		/// DontRequireReceiver lets a message that no method handles pass silently instead of
		/// logging an error.
		/// </summary>
		public void SendMessage(string message, object param)
		{
			if( gameobject_ == null )
				return;
            gameobject_.SendMessage( message, param, SendMessageOptions.DontRequireReceiver );
		}

		/// <summary>
		/// The int and float variants pass the value boxed as that type, so a receiver declared
		/// with an int or float parameter gets a matching argument.
		/// </summary>
		public void SendMessageInt(string message, int param)
		{
			if( gameobject_ == null )
				return;
            gameobject_.SendMessage( message, param, SendMessageOptions.DontRequireReceiver );
		}

		public void SendMessageFloat(string message, float param)
		{
			if( gameobject_ == null )
				return;
            gameobject_.SendMessage( message, param, SendMessageOptions.DontRequireReceiver );
		}

		//------------------------------------------------
		// Hierarchy
		//------------------------------------------------
		public CpLuaGameObject GetChild(string name_path)
		{
			if(transform_ == null)
				return null;

			// FindChild accepts a slash-separated path below this object, such as "Arm/Hand".
			Transform child = transform_.FindChild( name_path );
			if( child == null )
				return null;

			return new CpLuaGameObject( child.gameObject );
		}

		public CpLuaGameObject[] GetChildAll()
		{
			// Once destroyed, this returns an empty array, not null.
			if(transform_ == null)
				return new CpLuaGameObject[0];

			int count = transform_.childCount;

			CpLuaGameObject[] child_objs = new CpLuaGameObject[count];

			for (int ii=0; ii<count; ++ii) {
				child_objs[ii] = new CpLuaGameObject( transform_.GetChild( ii ).gameObject );
			}

			return child_objs;
		}

		//------------------------------------------------
		// Util
		//------------------------------------------------
		public static CpLuaGameObject GetGameObject(MonoBehaviour behaviour)
		{
			if(behaviour == null)
				return null;

			return new CpLuaGameObject( behaviour.gameObject );
		}

		//------------------------------------------------
		// Transform
		//------------------------------------------------
		public void MoveWorld(float x, float y, float z)
		{
			if(transform_ == null )
				return;

			transform_.Translate( x, y, z, Space.World );
		}

		public void MoveLocal(float x, float y, float z)
		{
			if(transform_ == null )
				return;

			transform_.Translate( x, y, z, Space.Self );
		}

		public void MoveTarget(CpLuaGameObject gameobject, float distance)
		{
			if(transform_ == null || gameobject == null || gameobject.transform_ == null )
				return;

			// The wrapper moves distance units along the unit direction toward the target, and a
			// negative distance moves it away. When both positions match, the normalized direction
			// is zero and nothing moves.
			var temp = gameobject.transform_.position - transform_.position;
			var direction = temp.normalized;

			transform_.Translate( direction * distance, Space.World );
		}

		public void SetPositionWorld(float x, float y, float z)
		{
			if(transform_ == null )
				return;

			transform_.position = new Vector3( x, y, z );
		}

		public void SetPositionLocal(float x, float y, float z)
		{
			if(transform_ == null )
				return;

			transform_.localPosition = new Vector3(x,y,z);
		}

		[CpLuaMultiReturn]
		public float[] GetPositionWorld()
		{
			// Zeros are returned once the object is destroyed, like the other getters.
			if(transform_ == null )
				return new float[]{0, 0,0};

			Vector3 ret = transform_.position;
			return new float[]{ ret.x, ret.y, ret.z };
		}

		[CpLuaMultiReturn]
		public float[] GetPositionLocal()
		{
			if(transform_ == null )
				return new float[]{0,0,0};

			Vector3 ret = transform_.localPosition;
			return new float[]{ ret.x, ret.y, ret.z };
		}

		public void RotateWorld(float x, float y, float z)
		{
			if(transform_ == null )
				return;
			
			transform_.Rotate(new Vector3(x,y,z), Space.World);
		}

		public void RotateLocal(float x, float y, float z)
		{
			if(transform_ == null )
				return;
			transform_.Rotate(new Vector3(x,y,z),Space.Self);
		}

		public void RotateAxisWorld(float x, float y, float z, float angle)
		{
			if(transform_ == null )
				return;

			// The axis is normalized, so (0,2,0) and (0,1,0) give the same turn.
			transform_.Rotate(new Vector3(x,y,z).normalized, angle, Space.World);
		}

		public void RotateAxisLocal(float x, float y, float z, float angle)
		{
			if(transform_ == null )
				return;

			transform_.Rotate(new Vector3(x,y,z).normalized, angle, Space.Self);
		}

		public void SetAngleWorld(float x, float y, float z)
		{
			if(transform_ == null )
				return;

			transform_.eulerAngles = new Vector3(x,y,z);
		}

		public void SetAngleLocal(float x, float y, float z)
		{
			if(transform_ == null )
				return;

			transform_.localEulerAngles = new Vector3(x,y,z);
		}

		public void SetAngleAxisWorld(float x, float y, float z, float angle)
		{
			if(transform_ == null )
				return;

			var normal = new Vector3(x,y,z).normalized;
			// Replaces the whole rotation instead of adding to it; for example, axis (0,1,0) with
			// angle 90 sets a quarter turn about world up.
			transform_.rotation = Quaternion.AngleAxis(angle, normal);
		}

		public void SetAngleAxisLocal(float x, float y, float z, float angle)
		{
			if(transform_ == null )
				return;

			var axis = Vector3.zero;

			Matrix4x4 mat = transform_.worldToLocalMatrix;

			// The axis is taken as given and the result is assigned to the local rotation.
			axis = new Vector3(x,y,z).normalized;

			transform_.localRotation = Quaternion.AngleAxis(angle, axis);
		}

		[CpLuaMultiReturn]
		public float[] GetAngleWorld()
		{
			if(transform_ == null )
				return new float[]{0,0,0};

			Vector3 ret = transform_.eulerAngles;
			return new float[]{ ret.x, ret.y, ret.z };
		}

		[CpLuaMultiReturn]
		public float[] GetAngleLocal()
		{
			if(transform_ == null )
				return new float[]{0,0,0};

			Vector3 ret =  transform_.localEulerAngles;
			return new float[]{ ret.x, ret.y, ret.z };
		}

		public void Scaling(float x, float y, float z)
		{
			if(transform_ == null )
				return;

			// Adds to the current local scale instead of multiplying it, so (1,1,1) on a scale of
			// 2 gives 3.
			transform_.localScale = transform_.localScale + new Vector3(x,y,z);
		}

		public void SetScale(float x, float y, float z)
		{
			if(transform_ == null )
				return;

			transform_.localScale = new Vector3(x,y,z);
		}

		[CpLuaMultiReturn]
		public float[] GetScaleWorld()
		{
			if(transform_ == null )
				return new float[]{0,0,0};

			// lossyScale combines all parent scales and is only approximate under skewed, rotated
			// parents.
			Vector3 ret = transform_.lossyScale;
			return new float[]{ ret.x, ret.y, ret.z };
		}

		[CpLuaMultiReturn]
		public float[] GetScaleLocal()
		{
			if(transform_ == null )
				return new float[]{0,0,0};
			
			Vector3 ret =  transform_.localScale;
			return new float[]{ ret.x, ret.y, ret.z };
		}

		public void ResetTransformWorld()
		{
			ResetPositionWorld();
			ResetAngleWorld();
			ResetScaleWorld();
		}

		public void ResetPositionWorld()
		{
			if(transform_ == null )
				return;

			transform_.position = Vector3.zero;
		}

		public void ResetAngleWorld()
		{
			if(transform_ == null )
				return;

			transform_.eulerAngles = Vector3.zero;
		}

		public void ResetScaleWorld()
		{
			if(transform_ == null)
				return;

			// For a parent world scale of (2,4,0.5), the local scale becomes (0.5,0.25,2). With no
			// parent, the result is simply one.
			var now_scale = transform_.parent != null ? transform_.parent.lossyScale : Vector3.one;
			var reset_scale = Vector3.one;
			// Each axis is the reciprocal of the parent's world scale, so the world scale becomes
			// one. A zero component gives infinity.
			reset_scale.x = 1.0f/now_scale.x;
			reset_scale.y = 1.0f/now_scale.y;
			reset_scale.z = 1.0f/now_scale.z;

			transform_.localScale = reset_scale;
		}

		public void ResetTransformLocal()
		{
			ResetPositionLocal ();
			ResetAngleLocal ();
			ResetScaleLocal ();
		}

		public void ResetPositionLocal()
		{
			if(transform_ == null )
				return;
			
			transform_.localPosition = Vector3.zero;
		}

		public void ResetAngleLocal()
		{
			if(transform_ == null )
				return;
			
			transform_.localEulerAngles = Vector3.zero;
		}

		public void ResetScaleLocal()
		{
			if(transform_ == null )
				return;
			
			transform_.localScale = Vector3.one;
		}

		public void SetColliderEnabled(bool active)
		{
			// Needs a live object, because these methods read gameobject_ directly. If both a 3D
			// and a 2D collider exist, both are switched.
			if( gameobject_.collider != null )
				gameobject_.collider.enabled = active;

			if( gameobject_.collider2D != null )
				gameobject_.collider2D.enabled = active;
		}

		/// <summary>
		/// Checks collider types in the order box, 2D box, sphere, capsule, and changes only the
		/// first one found. For a 2D box, the z of center and size is dropped. A sphere takes its
		/// radius from size.x.
		/// </summary>
		public void SetBoxColliderBounds(Vector3 center, Vector3 size)
		{
			var box = gameobject_.GetComponent<BoxCollider>();
			if( box != null )
			{
				box.center = center;
				box.size = size;
				return;
			}

			var box2 = gameobject_.GetComponent<BoxCollider2D>();
			if( box2 != null )
			{
				box2.center = center;
				box2.size = size;
				return;
			}

			var s = gameobject_.GetComponent<SphereCollider>();
			if( s != null )
			{
				s.center = center;
				s.radius = size.x;
				return;
			}

			var c = gameobject_.GetComponent<CapsuleCollider>();
			if( c != null )
			{
				c.center = center;
				c.radius = size.x; //x:radius
				c.height = size.y; //y:hegight
				return;
			}
		}

		//------------------------------------------------
		// Util
		//------------------------------------------------
		//ポイントがこのオブジェクトに登録されたコリジョンBOX内にあるかどうかを返す
		public bool Collider2DOverlapPoint(Vector2 touchPos)
		{
			if( gameobject_.collider2D != null )
			{
				// True only when the collider that Physics2D.OverlapPoint returns is this object's
				// own. OverlapPoint returns a single collider, so where several overlap the point,
				// this can be false even though the point is inside.
				return ( gameobject_.collider2D == Physics2D.OverlapPoint( touchPos ) );
			}

			return false;
		}
	}
}
