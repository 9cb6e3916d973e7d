using UnityEngine;

/// <summary>
/// Empty class with no members and no behaviour; the file name does not match the class name.
/// </summary>
public class PlaceholderClass
{
}
