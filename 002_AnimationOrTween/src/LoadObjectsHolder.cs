/*
 * Keeps a list of assets loaded from Resources and instantiates them by load order as children of
 * the holder. Each instantiation rewires every button under the holder to send a "button" message
 * to it. Any instantiated root that has a UIPanel is moved under the scene object "Anchor" and
 * recorded, so that a subclass can take it back before destroying itself. Calls must go loadObject
 * first, then instantiateObject with the matching index.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadObjectsHolder : MonoBehaviour {
	
	/// <summary>
	/// Indices follow the order of loadObject calls. A failed load adds nothing, so if the first of
	/// two loads fails, the second asset sits at index 0.
	/// </summary>
	protected List<Object> loaded_objects = new List<Object>();
	
	// instantiateObject時、 ホルダーの子からAnchorの子に移したパネルの管理用
	protected List<GameObject> uiAnchorList = new List<GameObject>();
    
    public void clearLoadedObjects()
    {
        loaded_objects.Clear();
    }
	
	protected void loadObject(string name, System.Type type)
    {
        Object load_object = Resources.Load(name, type);
        if (load_object == null)
        {
            Debug.LogWarning("[loadObject] can't load : " + name);
			return;
        }
		
        loaded_objects.Add(load_object);
    }
	
	protected GameObject instantiateObject(int index)
    {
        return instantiateObject(index, true);
    }
	
	/// <summary>
	/// Instantiates the object.
	/// index : loadObjectで登録した順番
	/// clear_local_transform : ローカルTransformを初期化する場合は true
	/// </summary>
	protected GameObject instantiateObject(int index, bool clear_local_transform)
	{
		// With two loaded assets, index 2 or higher logs a warning and returns null.
		if( loaded_objects.Count <= index )
		{
            Debug.LogWarning("[instantiateObject] out of range : " + index);
			return null;
		}
		
		GameObject obj = (GameObject)Instantiate(loaded_objects[index]);
		// Local values are read before reparenting, because setting transform.parent keeps the
		// world pose and changes the local values.
		Vector3 pos = obj.transform.localPosition;
		Quaternion qtn = obj.transform.localRotation;
		Vector3 scl = obj.transform.localScale;
		obj.transform.parent = transform;
		obj.name = loaded_objects[index].name;
		
        if (clear_local_transform) {
            Utility.clearLocalTransform(obj.transform);
        } else {
            // 元のローカル値を維持
            obj.transform.localPosition = pos;
            obj.transform.localRotation = qtn;
            obj.transform.localScale    = scl;
        }
		
        // ホルダーで登録したオブジェクトにボタンがあった場合、自動的にホルダーに通知してくれるように対応する
        UIButton[] buttons = this.gameObject.GetComponentsInChildren<UIButton>(true);
        foreach (UIButton btn in buttons)
        {
            UIButtonMessage btnMessage = btn.gameObject.GetComponent<UIButtonMessage>();
            if (btnMessage == null) {
                btnMessage = btn.gameObject.AddComponent<UIButtonMessage>();
            }
            btnMessage.target       = this.gameObject;
            btnMessage.functionName = "button";
        }
		
		// UIPanelを持つオブジェクトは 'Anchor' の子にする
		UIAnchor uiAnchor = GameObject.Find("Anchor").GetComponent<UIAnchor>();
		UIPanel uiPanel = obj.GetComponent<UIPanel>();
		if (uiPanel)
		{
			// The values read here are either the cleared values or the prefab values restored
			// above, so the same local pose carries over under Anchor.
			Vector3 lPos = uiPanel.transform.localPosition;
			Quaternion lQtn = uiPanel.transform.localRotation;
			Vector3 lScl = uiPanel.transform.localScale;
			
			uiPanel.transform.parent = uiAnchor.transform;
			
            if (clear_local_transform) {
                Utility.clearLocalTransform(uiPanel.transform);
            } else {
                // 元のローカル値を維持
                uiPanel.transform.localPosition = lPos;
                uiPanel.transform.localRotation = lQtn;
                uiPanel.transform.localScale    = lScl;
            }
			
			// PartBase.nextPart uses this list to move these panels back under the part before
			// destroying it.
			uiAnchorList.Add(uiPanel.gameObject);
		}
		
		return obj;
	}
}
