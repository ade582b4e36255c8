/*
 * Small MonoBehaviour animations. TortadorAnimationPosScale and TortadorAnimationVis each step
 * through WAIT, PLAYING and STOP in Update and can loop back to WAIT. The first eases position and
 * scale from start to destination over fAnimTime seconds; the second hides its object after a
 * delay. TortadorAnimationUP raises an object frame by frame, slowing down and fading a UILabel
 * until the object deactivates itself. TortadorCircularParts only stores an index and an on flag.
 */
using System;
using UnityEngine;

namespace Tortador
{
	public class TortadorAnimationPosScale : MonoBehaviour
	{
		public enum eFLOW
		{
			WAIT,
			PLAYING,
			STOP,
			MAX
		}

		public bool IsLoop;

		public float fWaitTime;

		private float m_fWaitCounter;

		private float m_fAnimCounter;

		private float m_fAccelPos;

		private float m_fAccelScale;

		private TortadorAnimationPosScale.eFLOW m_eFlow;

		public Vector3 vPosInit = default(Vector3);

		public Vector3 vPosDest = default(Vector3);

		public Vector3 vScaleInit = new Vector3(1f, 1f, 1f);

		public Vector3 vScaleDest = new Vector3(1f, 1f, 1f);

		public float fAnimTime = 1f;

		private float fPosVo = 1f;

		private float fScaleVo = 1f;

		private Vector3 m_vPosDir = default(Vector3);

		private Vector3 m_vScaleDir = default(Vector3);

		public void Start()
		{
			// Chooses a deceleration a so that starting at speed a·T and slowing to zero covers
			// the distance exactly: a·T² − a·T²/2 = distance gives a = 2·distance/T². Example:
			// distance 2 and T 1 give a ≈ 4 and a start speed of 4; the offset is 1.5 at t 0.5 and
			// 2 at t 1. The 1E-05 keeps a zero fAnimTime from dividing by zero.
			float magnitude = (this.vPosDest - this.vPosInit).magnitude;
			float num = 0f * this.fAnimTime;
			float num2 = this.fAnimTime * this.fAnimTime;
			this.m_fAccelPos = (2f * magnitude - 2f * num) / (num2 + 1E-05f);
			magnitude = (this.vScaleDest - this.vScaleInit).magnitude;
			num = 0f * this.fAnimTime;
			num2 = this.fAnimTime * this.fAnimTime;
			this.m_fAccelScale = (2f * magnitude - 2f * num) / (num2 + 1E-05f);
			this.fPosVo = this.m_fAccelPos * this.fAnimTime;
			this.fScaleVo = this.m_fAccelScale * this.fAnimTime;
			this.m_vPosDir = this.vPosDest - this.vPosInit;
			// A zero difference normalizes to a zero vector, so that channel stays still.
			this.m_vPosDir.Normalize();
			this.m_vScaleDir = this.vScaleDest - this.vScaleInit;
			this.m_vScaleDir.Normalize();
			base.transform.localPosition = this.vPosInit;
			base.transform.localScale = this.vScaleInit;
		}

		public void Update()
		{
			if (this.m_eFlow == TortadorAnimationPosScale.eFLOW.WAIT)
			{
				this.m_fWaitCounter += Time.deltaTime;
				base.transform.localPosition = this.vPosInit;
				base.transform.localScale = this.vScaleInit;
				if (this.m_fWaitCounter >= this.fWaitTime)
				{
					this.m_eFlow = TortadorAnimationPosScale.eFLOW.PLAYING;
				}
			}
			else if (this.m_eFlow == TortadorAnimationPosScale.eFLOW.PLAYING)
			{
				this.m_fAnimCounter += Time.deltaTime;
				float d = this.fPosVo * this.m_fAnimCounter - 0.5f * this.m_fAccelPos * this.m_fAnimCounter * this.m_fAnimCounter;
				float d2 = this.fScaleVo * this.m_fAnimCounter - 0.5f * this.m_fAccelScale * this.m_fAnimCounter * this.m_fAnimCounter;
				base.transform.localPosition = this.vPosInit + this.m_vPosDir * d;
				base.transform.localScale = this.vScaleInit + this.m_vScaleDir * d2;
				// The counter can pass fAnimTime on the last frame, where the curve is already
				// turning back slightly; STOP then snaps exactly to the destination.
				if (this.m_fAnimCounter >= this.fAnimTime)
				{
					this.m_eFlow = TortadorAnimationPosScale.eFLOW.STOP;
				}
			}
			else if (this.m_eFlow == TortadorAnimationPosScale.eFLOW.STOP)
			{
				base.transform.localPosition = this.vPosDest;
				base.transform.localScale = this.vScaleDest;
				this.m_fWaitCounter = 0f;
				this.m_fAnimCounter = 0f;
				// Without IsLoop, the state stays STOP and keeps snapping to the destination every
				// frame.
				if (this.IsLoop)
				{
					this.m_eFlow = TortadorAnimationPosScale.eFLOW.WAIT;
				}
			}
		}
	}

	public class TortadorAnimationUP : MonoBehaviour
	{
		public int sDuration = 10;

		public float fSpdInit = 0.5f;

		public bool IsPlay;

		public bool IsLoop;

		private int m_sCounter;

		private float m_fSpdNow;

		private float m_fDecel;

		private Vector3 m_vPosInit = default(Vector3);

		public void Awake()
		{
			this.m_vPosInit = base.transform.localPosition;
			this.Reset();
		}

		public void Update()
		{
			if (this.IsPlay)
			{
				// Movement is per frame and not scaled by Time.deltaTime, so the speed of the rise
				// depends on the frame rate.
				Vector3 localPosition = base.transform.localPosition;
				localPosition.y += this.m_fSpdNow;
				base.transform.localPosition = localPosition;
				this.m_fSpdNow -= this.m_fDecel;
				this.m_fSpdNow = Mathf.Max(this.m_fSpdNow, 0f);
				this.m_sCounter++;
				UILabel component = base.transform.GetComponent<UILabel>();
				if (component != null)
				{
					Color gradientTop = component.gradientTop;
					// Alpha falls linearly with the frame count and reaches 0 at sDuration; both
					// ends of the gradient get the same colour.
					gradientTop.a = 1f - (float)this.m_sCounter / (float)this.sDuration;
					component.gradientTop = gradientTop;
					component.gradientBottom = gradientTop;
				}
				if (this.m_fSpdNow <= 0f)
				{
					this.IsPlay = false;
					base.transform.gameObject.SetActive(false);
				}
			}
			// Runs in the same frame that the rise ends, so a looping object is moved back,
			// reactivated and restarted within that frame.
			if (this.IsLoop && !this.IsPlay)
			{
				this.Reset();
				this.IsPlay = true;
			}
		}

		public void Reset()
		{
			this.m_fSpdNow = this.fSpdInit;
			this.m_sCounter = 0;
			// Deceleration per frame, so the speed falls from fSpdInit to zero in about sDuration
			// frames. Example: 0.5 over 10 frames gives 0.05, with moves of 0.5, 0.45 … 0.05 and a
			// total rise of 2.75.
			this.m_fDecel = this.fSpdInit / (float)this.sDuration;
			base.transform.localPosition = this.m_vPosInit;
			base.transform.gameObject.SetActive(true);
		}

		public void Stop()
		{
			this.IsPlay = false;
			this.IsLoop = false;
			this.Reset();
			base.transform.gameObject.SetActive(false);
		}
	}

	public class TortadorAnimationVis : MonoBehaviour
	{
		public enum eFLOW
		{
			WAIT,
			PLAYING,
			STOP,
			MAX
		}

		public enum eVISIBLE_TYPE
		{
			POSITION,
			SCALE,
			MAX
		}

		public bool IsLoop;

		public float fWaitTime;

		public TortadorAnimationVis.eVISIBLE_TYPE eVisibleType = TortadorAnimationVis.eVISIBLE_TYPE.SCALE;

		private TortadorAnimationVis.eFLOW m_eFlow;

		private float m_fWaitCounter;

		private Vector3 m_vInitPos = default(Vector3);

		private Vector3 m_vScalePos = default(Vector3);

		public void Start()
		{
		}

		public void Update()
		{
			if (this.m_eFlow == TortadorAnimationVis.eFLOW.WAIT)
			{
				this.m_fWaitCounter += Time.deltaTime;
				// The pose is sampled on every waiting frame, so the pose restored on a loop is
				// the one at the end of the wait.
				this.m_vInitPos = base.transform.localPosition;
				this.m_vScalePos = base.transform.localScale;
				if (this.m_fWaitCounter >= this.fWaitTime)
				{
					this.m_eFlow = TortadorAnimationVis.eFLOW.PLAYING;
				}
			}
			else if (this.m_eFlow == TortadorAnimationVis.eFLOW.PLAYING)
			{
				// Hiding takes a single frame: POSITION moves the object to y 10000 while keeping
				// x and z, and SCALE shrinks it to zero.
				if (this.eVisibleType == TortadorAnimationVis.eVISIBLE_TYPE.POSITION)
				{
					Vector3 localPosition = new Vector3(this.m_vInitPos.x, 10000f, this.m_vInitPos.z);
					base.transform.localPosition = localPosition;
				}
				else if (this.eVisibleType == TortadorAnimationVis.eVISIBLE_TYPE.SCALE)
				{
					base.transform.localScale = Vector3.zero;
				}
				this.m_eFlow = TortadorAnimationVis.eFLOW.STOP;
			}
			else if (this.m_eFlow == TortadorAnimationVis.eFLOW.STOP && this.IsLoop)
			{
				// Only a looping object restores the saved pose; otherwise it stays hidden in
				// STOP.
				this.m_eFlow = TortadorAnimationVis.eFLOW.WAIT;
				this.m_fWaitCounter = 0f;
				base.transform.localPosition = this.m_vInitPos;
				base.transform.localScale = this.m_vScalePos;
			}
		}
	}

	public class TortadorCircularParts : MonoBehaviour
	{
		private bool m_bIsActivated;

		private int m_sIndex;

		public void SetIndex(int sId)
		{
			this.m_sIndex = sId;
		}

		public void Activate(bool bON)
		{
			this.m_bIsActivated = bON;
		}

		public int GetIndex()
		{
			return this.m_sIndex;
		}

		public bool IsActivated()
		{
			return this.m_bIsActivated;
		}
	}
}
