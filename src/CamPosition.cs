/// <summary>
/// Three camera positions, ONE to THREE, numbered 0 to 2.
/// </summary>
public enum CamPosition
{
    ONE,
    TWO,
    THREE
}
