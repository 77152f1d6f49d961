/// <summary>
/// Sound cues numbered from 0 after Invalid at -1, so a value can index a 26-entry table;
/// eSEAudio's Max likewise counts its four entries.
/// </summary>
public enum eSE
{
	Invalid = -1,
	SE_001_decide,
	SE_002_Cancel,
	SE_003_flip,
	SE_004_colilde_small,
	SE_005_collide_big,
	SE_006_hit,
	SE_007_,
	SE_008_cut_in,
	SE_009_slot_attack,
	SE_010_heart,
	JINGLE_001_game_start,
	JINGLE_002_slot_hit,
	JINGLE_003_slot_cutin,
	JINGLE_004_game_over,
	SE_011_damage,
	SE_012_spring,
	SE_013_,
	SE_014_decide2,
	SE_015_result,
	SE_016_reel,
	SE_017_crocodile,
	SE_018_marine_shutter,
	SE_019_lamp,
	SE_020_complete,
	SE_021_firing_bullet,
	SE_022_hit_bullet,
	/// <summary>
	/// Equals 26, the count of real cues.
	/// </summary>
	SE_END,
}
public enum eSEAudio
{
	OneShot1,
	OneShot2,
	EnableEnd,
	Loop2,
	Max
}
