/*
 * Environment variable scopes; member order fixes Process, User and Machine at 0, 1 and 2.
 */
#pragma warning disable 1591

using System;

namespace ObreVik
{
	public enum EnvironmentVariableTarget
	{
		Process,
		User,
		Machine,
	}
}
#pragma warning restore 1591
