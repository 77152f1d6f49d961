/// <summary>
/// Top-level screens. The boot scene stores the number, so keep the order.
/// </summary>
public enum ePart
{
	Invalid = -1,
	Logo,
	Title,
	MainStage,
	Result,
}
