/*
 * Value key describing a texture by name, size, four borders and nine-slice scaling mode. Two
 * instances are equal when all eight fields match, and the hash mixes the same fields.
 */
using System;
using QUATELOR.Common.NMasking;
using UnityEngine;

namespace QUATELOR.Common.NTextureProcessing {

	public class TextureData : IEquatable<TextureData> {
		private string _name;
		private int _width;
		private int _height;
		private int _borderLeft;
		private int _borderBottom;
		private int _borderRight;
		private int _borderTop;
		private NineSliceScalingMode _scalingMode;

		/// <summary>
		/// Borders arrive as x left, y bottom, z right and w top, and are truncated to int: 2.9
		/// becomes 2.
		/// </summary>
		public TextureData( string name, int width, int height, Vector4 borders, NineSliceScalingMode scalingMode ) {
			_name = name;
			_width = width;
			_height = height;
			_borderLeft = (int)borders.x;
			_borderBottom = (int)borders.y;
			_borderRight = (int)borders.z;
			_borderTop = (int)borders.w;
			_scalingMode = scalingMode;
		}

		public override bool Equals( object other ) {
			if ( other is TextureData ) {
				return Equals( (TextureData)other );
			}

			return false;
		}

		public bool Equals( TextureData other ) {
			return _name == other._name &&
				_width == other._width &&
				_height == other._height &&
				_borderLeft == other._borderLeft &&
				_borderBottom == other._borderBottom &&
				_borderRight == other._borderRight &&
				_borderTop == other._borderTop &&
				_scalingMode == other._scalingMode;
		}

		public override int GetHashCode() {
			// Each field is folded in as hash × 7 + field hash, starting from 13; int overflow
			// wraps in C#'s default unchecked context.
			int hash = 13;
			hash = ( hash * 7 ) + _name.GetHashCode();
			hash = ( hash * 7 ) + _width.GetHashCode();
			hash = ( hash * 7 ) + _height.GetHashCode();
			hash = ( hash * 7 ) + _borderLeft.GetHashCode();
			hash = ( hash * 7 ) + _borderBottom.GetHashCode();
			hash = ( hash * 7 ) + _borderRight.GetHashCode();
			hash = ( hash * 7 ) + _borderTop.GetHashCode();
			hash = ( hash * 7 ) + _scalingMode.GetHashCode();
			return hash;
		}
	}
}
