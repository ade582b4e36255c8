/*
 * Declares an empty UIBase subclass that adds no members.
 */
using UnityEngine;

public class UICommonWidget : UIBase 
{
}
