/*
 * Monster evolution screen with no behaviour beyond what the base screen provides.
 */
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;

public class ScreenMonsterEvolution : UIScreen
{
	public ScreenMonsterEvolution(){}
}
