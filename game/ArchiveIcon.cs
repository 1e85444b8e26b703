/*
 * Shows one archive entry, an item or an enemy, as an icon that is visible only once the user has
 * that item or enemy, with a click tooltip giving its name and description.
 */
using UnityEngine;

public class ArchiveIcon : BehaviourBase
{
	public ItemData item;
	public EnemyData enemy;
	private UISprite sprite;
	private string Desc = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
		sprite = transform.FindChild("Sprite").GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetIcon(ItemData i, EnemyData e)
	{
		// The sprite is looked up again here because ArchiveList calls this right after creating
		// the icon, before Start has run.
		sprite = transform.FindChild("Sprite").GetComponent<UISprite>();
		item = i;
		enemy = e;
		sprite.enabled = false;
		if (item != null && user.ItemExists(item.ID))
		{
			sprite.spriteName = item.ID + string.Empty;
			sprite.enabled = true;
			Desc = item.Name + "\n\n" + item.NewItem().ItemDesc();
		}
		if (enemy != null && user.EnemyExists(enemy.ID))
		{
			sprite.spriteName = "e" + enemy.ID.ToString("D3") + string.Empty;
			sprite.enabled = true;
			Desc = enemy.Name + "\n\n" + enemy.Desc ;
		}
	}
	
	public void OnClick()
	{
		if (item != null || enemy != null)
		{
			UITooltip.ShowText(Desc);
		}
	}
}
