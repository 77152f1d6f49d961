/*
 * Serializable stage-start event settings; InfobarMessage defaults to -1.
 */
using UnityEngine;

[System.Serializable]
public class StartStageEventInfo
{
	public eStage	Stage;
	public string	Comment = string.Empty;
	public int		InfobarMessage = -1;
}
