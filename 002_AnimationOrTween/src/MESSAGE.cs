/// <summary>
/// Message ids; each value must equal the ID of its text in MessageResource's list.
/// </summary>
public enum MESSAGE
{
	retire_01 = 600,
	retire_02 = 601,
}
