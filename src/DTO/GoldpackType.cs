/// <summary>
/// Two kinds of pack, GOLDPACK and GEMPACK, in that order.
/// </summary>
public enum GoldpackType
{
	GOLDPACK,
	GEMPACK
}
