/*
 * A boost floor made of arrow children, each given a SpeedUpFloorParts component at Start with its
 * light time and its renderer hidden. SpeedUp receives the touched arrow and the ball's collider.
 * An arrow whose name contains "_on_01" kicks the ball toward its paired arrow and records the
 * ball's name in ShootList, while any other arrow only pushes balls already in ShootList along
 * their current velocity. OnTriggerExit moves names between the two lists, with balls tracked by
 * GameObject name, and SFloorReset empties both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeedUpFloor : MonoBehaviour {

	// ポーズ
	private bool bPause_;
	private int pauseCnt_;

	private List<GameObject> ArrowList = new List<GameObject>();
	private List<string> ShootList = new List<string>();
	private List<string> StopList = new List<string>();
	private float Accele;

	// Use this for initialization
	void Start ()
	{
		Transform[] ARROWS = GetComponentsInChildren<Transform>(true);
        Accele = DataTable.Instance.getSFloorData().Acceleration;

		foreach (Transform ARROW in ARROWS)
		{
			// Only direct children count as arrows; the floor itself and deeper descendants are
			// skipped.
			if (ARROW.parent != transform)
			{
				continue;
			}

            GameObject obj = ARROW.gameObject;
            ArrowList.Add(obj);
            obj.AddComponent("SpeedUpFloorParts");
            SpeedUpFloorParts sf_parts = obj.GetComponent<SpeedUpFloorParts>();
            sf_parts.LightTimeMax =
						DataTable.Instance.getSFloorData().LightTime;
            sf_parts.renderer.enabled = false;
		}
	}

    public void pause(bool bPause)
    {
		pauseCnt_ += bPause ? 1 : -1;
		if (pauseCnt_ > 0) {
			if (bPause &&
				bPause_ != bPause) {
				bPause_ = true;
			}
		} else {
			if (!bPause) {
				bPause_ = false;
			}
		}
    }

    public void OnTriggerExit(Collider other)
    {
        // A ball leaving while on ShootList is only removed from it; a ball not on it is put on
        // StopList. ListSet keeps each name at most once.
        for(int i = ShootList.Count - 1; i >= 0; --i)
        {
            if (ShootList[i] == other.gameObject.name)
            {
                ShootList.Remove(ShootList[i]);
                return;
            }
        }
        ListSet(StopList, other.gameObject.name);
    }

    public void SpeedUp(GameObject obj, Collider other)
    {
	    if (obj.gameObject.name.Contains("_on_01"))
		{
            if (StopList.Count == 0)
            {
                ListSet(ShootList, other.gameObject.name);
                // The pair arrow's name is the touched arrow's name minus its last character plus
                // "2", so "arrow_on_01" becomes "arrow_on_02". Here the push runs from the arrow
                // toward its pair; below, it runs from the ball toward the pair.
                GameObject pairArrow = transform.Find(obj.gameObject.name.Remove(obj.gameObject.name.Length - 1) + "2").gameObject;
                other.rigidbody.AddForce((pairArrow.transform.position - obj.transform.position).normalized * Accele, ForceMode.Impulse);
                obj.GetComponent<SpeedUpFloorParts>().LightUp();
            }
            else
            {
                // A ball in StopList is only taken off it; any other ball is boosted once.
                for (var i = StopList.Count - 1; i >= 0; --i)
                {
                    if (StopList[i] == other.gameObject.name)
                    {
                        StopList.Remove(StopList[i]);
                        return;
                    }
                }
                ListSet(ShootList, other.gameObject.name);
                string pairName = obj.gameObject.name.Remove(obj.gameObject.name.Length - 1, 1) + "2";
                GameObject pairArrow = transform.Find(pairName).gameObject;
                other.rigidbody.AddForce((pairArrow.transform.position - other.gameObject.transform.position).normalized * Accele, ForceMode.Impulse);
                obj.GetComponent<SpeedUpFloorParts>().LightUp();
            }
		}
		else
		{
            foreach (string shootlist in ShootList)
            {
                if (other.gameObject.name == shootlist)
                {
                    // An extra impulse of size Accele along the ball's current direction; a ball
                    // at rest gets none, since a zero vector normalizes to zero.
                    other.rigidbody.AddForce(other.rigidbody.velocity.normalized * Accele, ForceMode.Impulse);
                    obj.GetComponent<SpeedUpFloorParts>().LightUp();
                }
            }
		}
    }

    public void ListSet( List<string> lists, string ball)
    {
        foreach(string STR in lists)
        {
            if (STR == ball)
            {
                return;
            }
        }
        lists.Add(ball);
    }

    public void SFloorReset()
    {
        ShootList.Clear();
        StopList.Clear();
    }
}
