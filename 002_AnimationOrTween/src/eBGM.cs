public enum eBGM
{
	/// <summary>
	/// Invalid is -1 so the tracks run 0 to 2, the range playBGM accepts; BGMConfig data stores
	/// the number.
	/// </summary>
	Invalid = -1,
	BGM_01_title = 0,
	BGM_02_stage,
	BGM_03_stage_last,
}
