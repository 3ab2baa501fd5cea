/// <summary>
/// Lists language identifiers and ends with an UNDEFINED value.
/// </summary>
internal enum LangID
{
	ENG,
	GER,
	FRE,
	SPA,
	ITA,
	TUR,
	RUS,
	DUT,
	POL,
	JAP,
	CHI,
	UNDEFINED
}
