// Stand-in for the Unity engine's Renderer, MeshRenderer, MeshFilter, SpriteRenderer and LineRenderer: keep their materials and settings; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_material;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public Material sharedMaterial { get; set; }

        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = sharedMaterial != null ? Instantiate(sharedMaterial) : new Material((Shader)null);
                }
                return m_material;
            }
            set { m_material = value; }
        }

        public Material[] materials
        {
            // Holds a single material, whereas a Unity renderer keeps one per material slot.
            get { return new Material[] { material }; }
            set { m_material = value != null && value.Length > 0 ? value[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return new Material[] { sharedMaterial }; }
            set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        }

        public bool isVisible
        {
            // Fixed at false here; in Unity it is true while any camera sees the renderer.
            get { return false; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class LineRenderer : Renderer
    {
    }
}
