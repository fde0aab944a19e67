/*
 * Keeps the four anchors of an NGUI rect in step with public relative and absolute fields. The
 * rect is a UIWidget on the same object, or otherwise a UIPanel. Setup picks the rect and, if it
 * is anchored, copies its current anchors into the fields. LateUpdate then writes back any field
 * that differs, resets the anchors once per group, and re-reads the other group from the rect.
 * With ManualSetup set, Setup must be called by hand, because LateUpdate does nothing while
 * mBaseRect is null.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(UIRect))]
	public class AnimatedAnchors : MonoBehaviour
	{
		/// <summary>
		/// When false, Setup keeps the serialized absolute values instead of reading them from the
		/// rect.
		/// </summary>
		public bool ReadAbsoluteOnEnable = true;

		[Header("Relative")] [Range(-2.0f, 2.0f)]
		public float TopAnchor;
		[Range(-2.0f, 2.0f)]
		public float BottomAnchor;
		[Range(-2.0f, 2.0f)]
		public float LeftAnchor;
		[Range(-2.0f, 2.0f)]
		public float RightAnchor;

		[Header("Absolute")]
		public float TopAnchorAbs;
		public float BottomAnchorAbs;
		public float LeftAnchorAbs;
		public float RightAnchorAbs;

		/// <summary>
		/// Skips the automatic Setup in OnEnable.
		/// </summary>
		public bool ManualSetup;
		
		private UIWidget mWidget;
		private UIPanel mPanel;
		private UIRect mBaseRect;

		/// <summary>
		/// Plain get and set wrappers over the public fields.
		/// </summary>
		public float PTopAnchorAbs
		{
			get { return TopAnchorAbs; }
			set { TopAnchorAbs = value; }
		}

		public float PBottomAnchorAbs
		{
			get { return BottomAnchorAbs; }
			set { BottomAnchorAbs = value; }
		}

		public float PLeftAnchorAbs
		{
			get { return LeftAnchorAbs; }
			set { LeftAnchorAbs = value; }
		}

		public float PRightAnchorAbs
		{
			get { return RightAnchorAbs; }
			set { RightAnchorAbs = value; }
		}

		public float PTopAnchor
		{
			get { return TopAnchor; }
			set { TopAnchor = value; }
		}

		public float PBottomAnchor
		{
			get { return BottomAnchor; }
			set { BottomAnchor = value; }
		}

		public float PLeftAnchor
		{
			get { return LeftAnchor; }
			set { LeftAnchor = value; }
		}

		public float PRightAnchor
		{
			get { return RightAnchor; }
			set { RightAnchor = value; }
		}

		[ContextMenu("Force Update")]
		public void ForcedUpdate()
		{
			LateUpdate();
		}

		public void Setup()
		{
			mWidget = GetComponent<UIWidget>();
			mPanel = GetComponent<UIPanel>();
			if (mWidget != null)
			{
				mBaseRect = mWidget;
			}
			else if (mBaseRect == null)
			{
				mBaseRect = mPanel;
			}

			// An unanchored rect leaves the fields as they were, and LateUpdate skips it as well.
			if (!mBaseRect.isAnchored)
			{
				return;
			}

			ReadRelative();

			if (ReadAbsoluteOnEnable)
			{
				ReadAbsolute();
			}

			LateUpdate();
		}

		private void OnEnable()
		{
			if (!ManualSetup)
			{
				Setup();
			}
		}

		private void ReadRelative()
		{
			TopAnchor = mBaseRect.topAnchor.relative;
			BottomAnchor = mBaseRect.bottomAnchor.relative;
			LeftAnchor = mBaseRect.leftAnchor.relative;
			RightAnchor = mBaseRect.rightAnchor.relative;
		}

		private void ReadAbsolute()
		{
			TopAnchorAbs = mBaseRect.topAnchor.absolute;
			BottomAnchorAbs = mBaseRect.bottomAnchor.absolute;
			LeftAnchorAbs = mBaseRect.leftAnchor.absolute;
			RightAnchorAbs = mBaseRect.rightAnchor.absolute;
		}

		private void LateUpdate()
		{
			if (mBaseRect != null && mBaseRect.isAnchored)
			{
				bool resetRelativeResize = false;
				if (TopAnchor != mBaseRect.topAnchor.relative)
				{
					mBaseRect.topAnchor.relative = TopAnchor;
					resetRelativeResize = true;
				}

				if (BottomAnchor != mBaseRect.bottomAnchor.relative)
				{
					mBaseRect.bottomAnchor.relative = BottomAnchor;
					resetRelativeResize = true;
				}

				if (LeftAnchor != mBaseRect.leftAnchor.relative)
				{
					mBaseRect.leftAnchor.relative = LeftAnchor;
					resetRelativeResize = true;
				}

				if (RightAnchor != mBaseRect.rightAnchor.relative)
				{
					mBaseRect.rightAnchor.relative = RightAnchor;
					resetRelativeResize = true;
				}

				// One reset covers any number of relative changes.
				if (resetRelativeResize)
				{
					mBaseRect.ResetAndUpdateAnchors();
				}

				bool resetAbsoluteResize = false;

				if (TopAnchorAbs != mBaseRect.topAnchor.absolute)
				{
					// Absolute anchor offsets are whole numbers, so the field is rounded: 10.6
					// becomes 11.
					mBaseRect.topAnchor.absolute = Mathf.RoundToInt(TopAnchorAbs);
					resetAbsoluteResize = true;
				}

				if (BottomAnchorAbs != mBaseRect.bottomAnchor.absolute)
				{
					mBaseRect.bottomAnchor.absolute = Mathf.RoundToInt(BottomAnchorAbs);
					resetAbsoluteResize = true;
				}

				if (LeftAnchorAbs != mBaseRect.leftAnchor.absolute)
				{
					mBaseRect.leftAnchor.absolute = Mathf.RoundToInt(LeftAnchorAbs);
					resetAbsoluteResize = true;
				}

				if (RightAnchorAbs != mBaseRect.rightAnchor.absolute)
				{
					mBaseRect.rightAnchor.absolute = Mathf.RoundToInt(RightAnchorAbs);
					resetAbsoluteResize = true;
				}

				// Relative fields are re-read after an absolute change, and absolute fields after
				// a relative change, so the fields hold what the rect now has for the group that
				// was not written.
				if (resetAbsoluteResize)
				{
					mBaseRect.ResetAndUpdateAnchors();
					ReadRelative();
				}
				
				if (resetRelativeResize)
				{
					ReadAbsolute();
				}
			}
		}
	}
}
