using UnityEngine;

/// <summary>
/// Inspector marker: the field is shown but not edited there. It has no effect at run time.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
