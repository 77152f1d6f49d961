/*
 * Serializable record linking a slot pattern to an event key, with an optional comment.
 */
using UnityEngine;
using System;

[Serializable]
public class SlotEventInfo {
	public DataTable.eSlotPattern	Type;
	public string					EventKey;
	public string 					Comment = string.Empty;
}
