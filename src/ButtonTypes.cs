/// <summary>
/// Step direction of a selection button: previous, next, or NotDefined.
/// </summary>
public enum ButtonTypes
{
    NotDefined,
    Previous,
    Next
}
