/*
 * Stacks accordion items vertically under this holder and animates them when one is clicked.
 * AddAccordionObject places each new item just below the summed current heights of the items
 * already added, closes it at once, and passes it this holder and the tween time through Setup.
 * OnClickAction toggles the caller; when it opens, every other item closes and the whole list may
 * shift through cumulativeOffset so the opened item fits inside the clipping height.
 * RepositionList then tweens every item to its stacked position.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AccordionHolder : MonoBehaviour 
{
		[SerializeField] private Transform m_objectLocator = null;
		private List<WidgetAccordionObject> m_objectList = new List<WidgetAccordionObject>();
		[SerializeField] private float m_tweenTime = 1.0f;
		[SerializeField] private float m_ClippingSpaceHeight = 550.0f;

		/// <summary>
		/// Vertical shift for the whole list that RepositionList stacks from. Each time it changes,
		/// the amount added is negative, so the items' target y values rise.
		/// </summary>
		private float cumulativeOffset = 0.0f;

		public AccordionHolder ()
		{
		}

		public void AddAccordionObject(WidgetAccordionObject obj)
		{
				float Offset = 0.0f;
				foreach(WidgetAccordionObject accordionObject in m_objectList) {
						Offset += accordionObject.GetCurrentHeight();
				}

				obj.transform.localPosition = new Vector3(0.0f, -Offset, 0.0f);
				obj.ChangeState(WidgetAccordionObject.AccordionState.CLOSED, true);


				
				m_objectList.Add(obj);
				obj.Setup(this, m_tweenTime);
		}

		public void OnClickAction(WidgetAccordionObject caller)
		{
				if(caller.GetCurrentState() == WidgetAccordionObject.AccordionState.OPEN) {
						caller.ChangeState(WidgetAccordionObject.AccordionState.CLOSED, false);
				} else {

						caller.ChangeState(WidgetAccordionObject.AccordionState.OPEN, false);


						// How far the opened item's bottom falls below the clip area: parent y +
						// item y - item height + clipping height. Example: parent 0, item at -400,
						// height 300, clip 550 gives -150, so the list must rise 150. The clamp
						// drops positive values, so only overflow counts.
						float needOffsetY = m_objectLocator.parent.localPosition.y + caller.transform.localPosition.y - (caller.GetCurrentHeight()) + m_ClippingSpaceHeight;
						needOffsetY = Mathf.Clamp(needOffsetY, -9999.0f, 0);
	
						float closeThatOffset = 0.0f;
						foreach(WidgetAccordionObject accordionObject in m_objectList) {
								if(accordionObject != caller) {
										
										if (accordionObject.GetCurrentState() == WidgetAccordionObject.AccordionState.OPEN
												&& needOffsetY < 0.0f) {

												// Only open items above the caller (higher y) count.
												// Closing them pulls the caller up by their body
												// height, which is current height minus header
												// height.
												if(accordionObject.transform.localPosition.y > caller.transform.localPosition.y) {
														closeThatOffset += (accordionObject.GetCurrentHeight() - accordionObject.GetHeaderHeight());
												}
										}


										accordionObject.ChangeState(WidgetAccordionObject.AccordionState.CLOSED, false);
								}
						}

						// If closing items above already lifts the caller far enough, no shift is
						// added. Otherwise the gain from closing is subtracted from the need.
						// Example: need -150 and gain 100 add -50.
						if (closeThatOffset < Mathf.Abs(needOffsetY)) {
								cumulativeOffset += needOffsetY;
								cumulativeOffset += closeThatOffset;
						}
				}
				RepositionList();
		}

		void RepositionList()
		{
				float Offset = 0.0f + cumulativeOffset;
				cumulativeOffset = Offset;

				foreach (WidgetAccordionObject accordionObject in m_objectList) {
						// Each item targets the negated running sum of the heights before it,
						// starting from cumulativeOffset.
						float targetY = -Offset;

						// Stopping any running tween first lets a new click restart the motion
						// from wherever the item is now.
						iTween.Stop(accordionObject.gameObject);
						iTween.MoveTo(accordionObject.gameObject, iTween.Hash("name",	"RepositionScroll",
														"easetype",	iTween.EaseType.linear,
														"y",		targetY,
														"time",		m_tweenTime,
														"islocal",	true,
														"oncomplete",new Action<float>(( float value ) => {
																// When the tween finishes, the item snaps to the
																// exact target so it leaves no drift.
																accordionObject.transform.localPosition = new Vector3( 0.0f, targetY, 0.0f );																				
						})));

						Offset += accordionObject.GetCurrentHeight();
				}
		}
}
