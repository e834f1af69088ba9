using System;

/// <summary>
/// Marks a class as one of the game's managers (the singletons the launchers create).
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class AllalorManagerAttribute : Attribute
{
}
