/// <summary>
/// The brush colours. ColorPallet's colour array and the reserves follow this order.
/// </summary>
public enum BrushColors
{
    Red,
    Green,
    Blue,
    Black,
    White_Clear
}
