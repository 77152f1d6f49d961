using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// How-to-play pager. The pages are the children named "page1", "page2", ...; one is shown at a
/// time.
/// </summary>
public class HowToMenu : MonoBehaviour {

	private Dictionary<int, GameObject> pageDict_ = new Dictionary<int, GameObject>();
	private int currentPage_ = 1;

	//---------------------------------------------
	//初期化
	//---------------------------------------------
	public void setup()
	{
		for( int i=0;i<transform.childCount;i++ )
		{
			GameObject obj = transform.GetChild(i).gameObject;
			// As in TutorialController, the last character of the name is the page number.
			if( obj.name.Contains("page") )
			{
				int pgNo = int.Parse( obj.name.Substring(obj.name.Length-1) );
				pageDict_[pgNo] = obj;
			}
		}
		HowToReset();
	}

	// Back to the first page.
	public void HowToReset()
	{
		currentPage_ = 1;
		updatePage();
	}

	public void updatePageLeft()
	{
		if( currentPage_ > 1 ) currentPage_--;
		updatePage();
	}

	public void updatePageRight()
	{
		if( currentPage_ < pageDict_.Count ) currentPage_++;
		updatePage();
	}

	private void updatePage()
	{
		foreach( KeyValuePair<int, GameObject> page in pageDict_ )
		{
			page.Value.SetActiveRecursively( page.Key == currentPage_ );
		}
	}
}
