using System;

/// <summary>
/// Marks a field whose referenced asset is not a dependency of the prefab that holds it.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class UnbindDependenceAttribute : Attribute
{
}
