/// <summary>
/// Lists two sides, Left and Right, plus a third value, Undefined.
/// </summary>
public enum Position
{
    Left,
    Right,
    Undefined
}
