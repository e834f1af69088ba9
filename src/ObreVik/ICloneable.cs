/*
 * Contract for objects that return a copy of themselves through Clone.
 */
#pragma warning disable 1591

using System;

namespace ObreVik
{
	public interface ICloneable
	{
		object Clone();
	}
}

#pragma warning restore 1591
