/*
 * Serializable record mapping an event key and enemy pattern to an info bar message id.
 */
using UnityEngine;

[System.Serializable]
public class PopupEventInfo
{
    [SerializeField]
    public string EventKey = string.Empty;
    public DataTable.eEnemyPattern Pattern = DataTable.eEnemyPattern.Smoker;
    public int InfobarMessage = -1;
    public string Comment = string.Empty;
}
