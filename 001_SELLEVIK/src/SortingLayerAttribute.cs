using UnityEngine;

/// <summary>
/// Class for quickly creating a list of sorting layers
/// </summary>
public class SortingLayerAttribute : PropertyAttribute
{

}
