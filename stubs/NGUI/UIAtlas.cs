// Stands in for NGUI's UIAtlas: a texture of many named sprites, loaded as an asset.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
