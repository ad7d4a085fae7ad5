/// <summary>
/// The kinds of UniqueObject, as its flags name them.
/// </summary>
public enum UniqueObjectType
{
    Tool,
    Consumable
}
