/// <summary>
/// Part implementations; the keys of Part's class-name table.
/// </summary>
public enum ePartImp
{
	Invalid = -1,
	Logo,
	Title,
	MainStage,
	Result,
}
