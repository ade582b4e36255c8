// Stand-in for the Unity engine's LayerMask: layer names and masks. The project's layer names are not shipped, so a new name takes the next free user layer.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> s_names = new List<string>(new string[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int index = s_names.IndexOf(layerName);
            if (index < 0 && s_names.Count < 32)
            {
                s_names.Add(layerName);
                index = s_names.Count - 1;
            }
            return index;
        }
    }
}
