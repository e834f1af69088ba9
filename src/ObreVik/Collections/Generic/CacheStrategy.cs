/*
 * Declares three caching choices named None, Temporary and Permanent.
 */
using System;
using EnvironmentVariableTarget = ObreVik.EnvironmentVariableTarget;

namespace ObreVik.Collections.Generic
{
	public enum CacheStrategy
	{
		None,
		Temporary,
		Permanent
	}
}
