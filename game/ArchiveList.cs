/*
 * Fills its grid with one ArchiveIcon per master item and then one per master enemy, setting each
 * up to show only that entry, and then asks the UIGrid to lay them out.
 */
using UnityEngine;

public class ArchiveList : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		GameObject Prefab = (GameObject)Resources.Load ("Prefabs/ArchiveIcon");
		GameObject obj;
		foreach (ItemData i in ItemData.Masters)
		{
			obj = NGUITools.AddChild(gameObject, Prefab);
			obj.GetComponent<ArchiveIcon>().SetIcon(i, null);
		}
		foreach (EnemyData e in EnemyData.Masters)
		{
			obj = NGUITools.AddChild(gameObject, Prefab);
			obj.GetComponent<ArchiveIcon>().SetIcon(null, e);
		}
		GetComponent<UIGrid>().repositionNow = true;

		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
