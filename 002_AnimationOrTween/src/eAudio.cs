/// <summary>
/// Sound category for SoundPlayer. All means both; Max is the invalid value.
/// </summary>
public enum eAudio
{
	BGM,
	SE,
	All,
	Max
}
