// Stand-in for the device's Java runtime classes that the game builds through AndroidJavaObject (java.util.ArrayList, java.util.HashMap) and the Unity player's activity.
using System.Collections.Generic;

namespace java.util
{
    public class ArrayList : List<object>
    {
        public bool add(object o)
        {
            Add(o);
            return true;
        }

        public int size()
        {
            return Count;
        }

        public object get(int index)
        {
            return this[index];
        }
    }

    public class HashMap : Dictionary<object, object>
    {
        public object put(object key, object value)
        {
            object old;
            TryGetValue(key, out old);
            this[key] = value;
            return old;
        }

        public object get(object key)
        {
            object value;
            return TryGetValue(key, out value) ? value : null;
        }

        public int size()
        {
            return Count;
        }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly object currentActivity = new object();
    }
}
