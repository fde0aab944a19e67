/*
 * Serializable pair of a tag type and a time, both set by the constructor; nothing in this file
 * reads them.
 */
using System;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.NAnimationController
{
	[Serializable]
	public class QUATELORAnimationClipTag
	{
		[SerializeField]
		public QUATELORAnimationClipTagType tag;
		[SerializeField]
		public float time;

		public QUATELORAnimationClipTag(QUATELORAnimationClipTagType _tag, float _time)
		{
			tag = _tag;
			time = _time;
		}
	}
}
