using UnityEngine;

/// <summary>
/// Empty class with no members and no behaviour.
/// </summary>
public class PlaceholderClass
{
}
