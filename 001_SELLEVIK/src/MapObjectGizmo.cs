/*
 * Switches the renderers of a list of gizmo objects on or off, either all at once, by a count from
 * the start, or one at a time; entries without a renderer are skipped.
 */
using UnityEngine;

public class MapObjectGizmo : MonoBehaviour
{
    public GameObject[] m_GizmoList;

    public void Reset()
    {
        if (m_GizmoList == null)
        {
            return;
        }

        for (int i = 0; i < m_GizmoList.Length; ++i) // Turn all gizmos off
        {
            if (m_GizmoList[i].renderer != null)
            {
                m_GizmoList[i].renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Turns on the first upToIndex gizmos and turns off the rest, so upToIndex 2 on four gizmos
    /// lights indexes 0 and 1.
    /// </summary>
    public void TurnOnGizmos(int upToIndex)
    {
        if (m_GizmoList == null)
        {
            return;
        }

        for (int i = 0; i < m_GizmoList.Length; ++i)
        {
            if (i < upToIndex)
            {
                TurnOn(i);
            }
            else
            {
                TurnOff(i);
            }
        }
    }

    public void TurnOnOffGizmo(int index, bool onOff)
    {
        // Out-of-range indexes are ignored rather than passed to TurnOn or TurnOff.
        if (index < 0 || index >= m_GizmoList.Length)
        {
            return;
        }
        
        if (onOff)
        {
            TurnOn(index);
        }
        else
        {
            TurnOff(index);
        }
    }

    public virtual void TurnOn(int index)
    {
        if (m_GizmoList[index].renderer != null)
        {
            m_GizmoList[index].renderer.enabled = true;
        }
    }

    public virtual void TurnOff(int index)
    {
        if (m_GizmoList[index].renderer != null)
        {
            m_GizmoList[index].renderer.enabled = false;
        }
    }
}
