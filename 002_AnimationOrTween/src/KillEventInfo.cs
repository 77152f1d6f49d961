/*
 * Serializable record linking an enemy type to an event key, read back as that object's name.
 */
using UnityEngine;

[System.Serializable]
public class KillEventInfo
{
	[SerializeField]
	private Object	EventKey;
	public string	Comment = string.Empty;
	public DataTable.eEnemy	Type = DataTable.eEnemy.Moria;

	public string getEventKey() {
		return EventKey.name;
	}
}
