/// <summary>
/// Game model: field of honor ranker, with the members its users read.
/// </summary>
public class FieldOfHonorRanker
{
}
