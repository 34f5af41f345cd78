/// <summary>
/// Kinds of the magazine event; the Any variants count any item of the kind.
/// </summary>
public enum MagazineEventVariant
{
	Magazines,
	AnyMagazines,
	TokensGather,
	AnyTokensGather,
	TokensSpend,
	AnyTokensSpend,
	Trainings,
	AnyTrainings
}
