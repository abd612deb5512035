/// <summary>
/// How much of a stack one use takes (GameUI.GetItemUseCountType, read where the marble queue is used): 0 the whole
/// stack, a positive count that many, a negative count nothing.
/// </summary>
public enum UseCountType
{
    None = -1,
    All = 0,
    One = 1,
}
