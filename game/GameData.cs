/// <summary>
/// Lazily created singleton whose construction loads the item and enemy master tables, then holds
/// UserData, replaced by a new one when loading returns null.
/// </summary>
public class GameData
{
	private static GameData singleton;

	public static GameData instance
	{
		get
		{
			if(singleton == null)
				singleton = new GameData();
			return singleton;
		}
	}

	public GameData()
	{
		ItemData.LoadMaster();
		EnemyData.LoadMaster();
	}

	public UserData user = new UserData();

	public void Save()
	{
		user.Save();
	}

	public void Load()
	{
		user = UserData.Load();
		if(user == null)
		{
			user = new UserData();
		}
	}
}
