/*
 * A widget with no behaviour beyond its UICommonWidget base.
 */
using UnityEngine;

public class WidgetExpCard : UICommonWidget
{
}
