// Stand-in for the skeletal "MovieClip" animation runtime: the 2D affine matrix of bones and slots.
using System;

namespace BelmeZa
{
	/// <summary>
	/// A 2D affine matrix: x' = a x + c y + tx, y' = b x + d y + ty.
	/// </summary>
	public struct Matrix3x2
	{
		public float a, b, c, d, tx, ty;

		/// <summary>
		/// Decomposes into position, skew angles (degrees) and scale.
		/// </summary>
		public void ToTransform( ref Transform2D aTransform )
		{
			aTransform.x = tx;
			aTransform.y = ty;
			aTransform.scaleX = (float) Math.Sqrt( a * a + b * b );
			aTransform.scaleY = (float) Math.Sqrt( c * c + d * d );
			aTransform.skewX = (float) ( Math.Atan2( -c, d ) * 180 / Math.PI );
			aTransform.skewY = (float) ( Math.Atan2( b, a ) * 180 / Math.PI );
		}

		internal static Matrix3x2 FromTransform( float aX, float aY, float aSkewX, float aSkewY, float aScaleX, float aScaleY )
		{
			double lSkewX = aSkewX * Math.PI / 180, lSkewY = aSkewY * Math.PI / 180;

			return new Matrix3x2
			{
				a = (float) Math.Cos( lSkewY ) * aScaleX,
				b = (float) Math.Sin( lSkewY ) * aScaleX,
				c = (float) -Math.Sin( lSkewX ) * aScaleY,
				d = (float) Math.Cos( lSkewX ) * aScaleY,
				tx = aX,
				ty = aY
			};
		}

		/// <summary>
		/// aParent * aLocal: aLocal's space placed in aParent's.
		/// </summary>
		internal static Matrix3x2 Multiply( Matrix3x2 aParent, Matrix3x2 aLocal )
		{
			return new Matrix3x2
			{
				a = aParent.a * aLocal.a + aParent.c * aLocal.b,
				b = aParent.b * aLocal.a + aParent.d * aLocal.b,
				c = aParent.a * aLocal.c + aParent.c * aLocal.d,
				d = aParent.b * aLocal.c + aParent.d * aLocal.d,
				tx = aParent.a * aLocal.tx + aParent.c * aLocal.ty + aParent.tx,
				ty = aParent.b * aLocal.tx + aParent.d * aLocal.ty + aParent.ty
			};
		}
	}

	/// <summary>
	/// A decomposed transform: position, skew angles in degrees, scale.
	/// </summary>
	public struct Transform2D
	{
		public float x, y, skewX, skewY, scaleX, scaleY;
	}
}
