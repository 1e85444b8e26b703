// The game's scenes, as the engine's scene files would hold them: each object named as the scripts
// and the commands look it up, with the values that the inspector would give it.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("title", Title);
		Engine.RegisterScene("main", MainMenu);
		Engine.RegisterScene("dungeon", Dungeon);
		Engine.RegisterScene("item", Item);
		Engine.RegisterScene("shop", Shop);
		Engine.RegisterScene("extract", Extract);
		Engine.RegisterScene("archive", Archive);
		Engine.RegisterScene("config", Config);
	}

	/// <summary>
	/// With no parent the object is a scene root; a parent puts it in that subtree, which Show
	/// skips while the parent is inactive or has its UIPanel off.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Show prints a label only when its text is non-empty, so an empty label lists just the
	/// object's name until a script fills it.
	/// </summary>
	static UILabel Label(string name, string text = "", GameObject parent = null)
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>A label (or button with a label) holding a script.</summary>
	static T On<T>(string name, string text = "", GameObject parent = null) where T : Component
	{
		// The UILabel goes on before T, so every object made here carries a label on the same
		// object as its script.
		return Label(name, text, parent).gameObject.AddComponent<T>();
	}

	static AudioSource Music(string name, string clip)
	{
		AudioSource source = Obj(name).AddComponent<AudioSource>();
		source.clip = (AudioClip)Resources.Load("Sounds/BGM/" + clip);
		source.loop = true;
		// Play On Awake.
		source.Play();
		return source;
	}

	static ItemListGrid Grid(string name, ItemListGrid.VIEWTYPE type, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UIGrid>();
		ItemListGrid grid = go.AddComponent<ItemListGrid>();
		grid.viewtype = type;
		return grid;
	}

	static UISlider Slider(string name, string handler)
	{
		UISlider slider = Obj(name).AddComponent<UISlider>();
		// Each change goes to the slider's own object, so the script added there next receives
		// functionName; e.g. "slide BgmSlider 1.5" is clamped to 1 and sent as OnValueChange(1),
		// and a repeated 1 sends nothing.
		slider.eventReceiver = slider.gameObject;
		slider.functionName = handler;
		return slider;
	}

	static void Gold(string name, LabelGold.TYPES type, GameObject parent = null)
	{
		On<LabelGold>(name, "", parent).type = type;
	}

	static void Return(string scene = "main", GameObject parent = null)
	{
		ClickMoveScene button = On<ClickMoveScene>("Return", "戻る", parent);
		button.scene = scene;
		button.ReturnButton = true;
	}

	static void Title()
	{
		Obj("Title").AddComponent<Title>();
		// These keep themselves across scenes.
		Obj("GameSound").AddComponent<GameSound>();
		GameObject notice = Obj("NotificationManager");
		notice.AddComponent<FelloPush>();
		notice.AddComponent<NotificationManager>();
		Obj("CmSpace").AddComponent<CmSpace>();
		Obj("DebugConsole").AddComponent<DebugConsole>();

		clickLoadLevel start = On<clickLoadLevel>("TapToStart");
		start.level = "main";
		start.type = clickLoadLevel.types.SCREEN;
		start.autoLoadSecond = 10;
		// TapToStart's label starts empty, so Show prints no text for it until a script sets one.
		UILabelTextPlatform platform = start.gameObject.AddComponent<UILabelTextPlatform>();
		platform.TextPC = "クリックしてスタート";
		platform.TextMobile = "タップしてスタート";

		for(int i = 1; i <= 2; i++)
		{
			GameObject digger = Obj("Digger" + i);
			digger.AddComponent<Animation>().states.Add(new AnimationState { name = "dig" });
			digger.AddComponent<AnimationSpeed>();
		}

		GameObject text = Obj("TitleText");
		text.AddComponent<GUIText>();
		text.AddComponent<guiTextSizeFixer>().sizePer160 = 20;
		GameObject logo = Obj("TitleLogo");
		// Show prints the GUITexture's pixelInset that the fixer gives this 512×256 texture, each
		// number as "0.##", so 3.456 prints as "3.46".
		logo.AddComponent<GUITexture>().texture = new Texture { width = 512, height = 256 };
		guiTextureSizeFixer fixer = logo.AddComponent<guiTextureSizeFixer>();
		fixer.sizePer160 = 60;
		fixer.anchorX = guiTextureSizeFixer.ANCHOR_X.CENTER;
		fixer.anchorY = guiTextureSizeFixer.ANCHOR_Y.CENTER;

		// Unlike Music(), this source gets no loop and no Play call here; only playOnAwake is set
		// on the AudioController.
		AudioController bgm = Obj("TitleBGM").AddComponent<AudioController>();
		bgm.gameObject.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Sounds/BGM/main");
		bgm.type = AudioController.types.BGM;
		bgm.playOnAwake = true;
		GameObject se = Obj("ClickSE");
		se.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("Sounds/SE/decide");
		se.AddComponent<AudioController>().type = AudioController.types.SE;
		se.AddComponent<clickSound>();
	}

	static void MainMenu()
	{
		Obj("Main").AddComponent<Main>();
		// Music starts the clip at once; MainBGM's Start then sets the volume from user.BGMVolume.
		Music("MainBGM", "main").gameObject.AddComponent<MainBGM>();
		Gold("Gold", LabelGold.TYPES.GOLD);
		Gold("Junk", LabelGold.TYPES.JUNK);
		On<LabelTutorial>("Tutorial");

		GameObject slider = Obj("TargetFloorSlider");
		// This slider has no eventReceiver, so a slide command on it changes the value but sends
		// no message.
		slider.AddComponent<UISlider>();
		slider.AddComponent<TargetFloorSlider>().TargetLabel = Label("TargetLabel");
		// "+0;-0" gives an explicit sign, so n = 10 names "Floor+10" with text "+10F", and n = -1
		// names "Floor-1" with text "-1F".
		foreach(int n in new[] { -10, -1, 1, 10 })
			On<TargetFloorOnClick>("Floor" + n.ToString("+0;-0"), n.ToString("+0;-0") + "F").Changed = n;

		On<SetBattleMode>("ModeDungeon", "通常").mode = UserData.BATTLE_MODE_DUNGEON;
		On<SetBattleMode>("ModeEvent", "イベント").mode = UserData.BATTLE_MODE_EVENT;
		On<SetEasyMode>("EasyMode", "イージーモードにする");
		On<VisibleEasyMode>("EasyLabel", "イージーモード").DisplayWhenEasy = true;
		On<DisplayEventDungeon>("EventLabel", "イベントダンジョン");
		On<DisplayOnFloor>("DeepLabel", "B1000に挑戦できます").AllowFloor = 100;
		On<DestroyIfShopNew>("ShopNew", "NEW");

		On<VersesLabel>("VersesRating").type = VersesLabel.LABEL_TYPE.RATING;
		On<VersesBattleStart>("DungeonStart", "ダンジョンに挑戦").mode = 0;
		On<VersesBattleStart>("EventStart", "イベントに挑戦").mode = 1;
		VersesBattleStart verses = On<VersesBattleStart>("VersesStart");
		verses.mode = 2;
		verses.gameObject.AddComponent<VersesLabel>().type = VersesLabel.LABEL_TYPE.BUTTON;
		GameObject wait = Obj("WaitPanel");
		// The panel is off, so Show lists WaitPanel but neither shows nor lets a click reach
		// WaitLabel.
		wait.AddComponent<UIPanel>().enabled = false;
		Label("WaitLabel", "対戦相手を探しています…", wait);

		GameObject notice = Label("Notice", "お知らせ").gameObject;
		// With a renderer, turning it off hides the label text and takes Notice out of the
		// clickable objects while it stays active.
		notice.AddComponent<MeshRenderer>();
		notice.AddComponent<HideOnTime>().HideTime = 3;
		DisableOnClick close = On<DisableOnClick>("NoticeClose", "閉じる");
		close.target = notice;
		close.result = false;
		GameObject banner = Label("Banner", "キャンペーン中").gameObject;
		banner.AddComponent<DestroyOnTime>().DeathTime = 5;
		On<DestroyTargetOnClick>("BannerClose", "×").Target = banner;
		UITweener fade = Obj("Fade").AddComponent<UITweener>();
		// The tween runs for its default duration of 1 second of scaled time, then calls its
		// onFinished delegates.
		fade.gameObject.AddComponent<DestroyWhenTweenEnd>().tween = fade;

		// Names come out as "Toitem", "Toshop" and so on, each labelled with its scene name.
		foreach(string scene in new[] { "item", "shop", "extract", "archive", "config" })
			On<ClickMoveScene>("To" + scene, scene).scene = scene;
	}

	static void Dungeon()
	{
		Music("DungeonBGM", "battle").gameObject.AddComponent<DungeonBGM>();
		DungeonController controller = Obj("DungeonController").AddComponent<DungeonController>();
		On<LabelFloor>("Floor");
		On<LblLevel>("Level");
		On<LabelEnemyName>("EnemyName");
		On<DungeonBattleLog>("BattleLog");
		Slider("BattleSpeedSlider", "SetSpeed").gameObject.AddComponent<BattleSpeedSlider>();

		GameObject end = Obj("EndPanel");
		// Inactive, so Show stops here and nothing beneath is listed or clickable until
		// DungeonController.End calls SetActive(true) on the EndPanel set next.
		end.SetActive(false);
		controller.EndPanel = end;
		On<BattleendPanelHeadLabel>("HeadReturn", "帰還", end).status = BattleendPanelHeadLabel.STATUSTYPE.RETURN;
		On<BattleendPanelHeadLabel>("HeadDead", "死亡", end).status = BattleendPanelHeadLabel.STATUSTYPE.DEAD;
		On<BattleendPanelHeadLabel>("HeadClear", "踏破", end).status = BattleendPanelHeadLabel.STATUSTYPE.CLEAR;
		On<LblTips>("Tips", "", end);
		Gold("TreasureGold", LabelGold.TYPES.TREASURE_GOLD, end);
		Grid("DropList", ItemListGrid.VIEWTYPE.DROPLIST, end);
		On<TweetOnClick>("Tweet", "結果をつぶやく", end);
		Return("main", end);
	}

	static void Item()
	{
		Grid("ItemListGrid", ItemListGrid.VIEWTYPE.POSSESS);
		Grid("EquipGrid", ItemListGrid.VIEWTYPE.EQUIP);
		foreach(ItemListGrid.ITEMMODE mode in new[] { ItemListGrid.ITEMMODE.EQUIP, ItemListGrid.ITEMMODE.PROTECT, ItemListGrid.ITEMMODE.MIX, ItemListGrid.ITEMMODE.SELL })
		{
			// Enum ToString gives names such as "ModeMIX"; each button also shows the sprite
			// "button".
			ItemListModeSelect select = On<ItemListModeSelect>("Mode" + mode, mode.ToString());
			select.mode = mode;
			select.gameObject.AddComponent<UISprite>().spriteName = "button";
		}

		GameObject mix = Obj("ItemMixPanel");
		// ItemButton in MIX mode finds this object by name and turns its UIPanel on.
		mix.AddComponent<UIPanel>().enabled = false;
		mix.AddComponent<ItemMixPanel>();
		// The three parts repeat the names LblName and LblDesc, so a click needs the count, as in
		// "click LblName 2" for UseItem's.
		foreach(string part in new[] { "BaseItem", "UseItem", "ResultItem" })
		{
			GameObject p = Obj(part, mix);
			Label("LblName", "", p);
			Label("LblDesc", "", p);
		}
		Label("LblGold", "", Obj("Gold", mix));
		Label("LblJunk", "", Obj("Junk", mix));
		// Both Wire (sending OnMix to the panel object) and ClosePanel sit on this button.
		Wire button = On<Wire>("MixButton", "合成する", mix);
		button.target = mix;
		button.message = "OnMix";
		button.gameObject.AddComponent<ClosePanel>().panel = mix;
		On<ClosePanel>("MixClose", "閉じる", mix).panel = mix;

		On<ItemSellAll>("SellAll", "保護していないアイテムをすべて分解");
		On<ItemNewClearOnClick>("ClearNew", "NEWを消す");
		On<LabelItemNum>("ItemNum");
		On<HidePossessLimit>("PossessFull", "所持数が上限です").Result = false;
		Gold("ItemLevelSum", LabelGold.TYPES.ITEMLEVELSUM);
		Gold("DeadItems", LabelGold.TYPES.DEADITEMNUM);
		Return();
	}

	static void Shop()
	{
		Obj("ShopNewClear").AddComponent<ShopNewClearOnClick>();
		On<LabelShopSerif>("Serif").type = LabelShopSerif.SHOPTYPE.SHOP;
		// ItemButton.RefreshGrids finds the grid by the name ItemListGrid; only the item scene
		// also has EquipGrid.
		Grid("ItemListGrid", ItemListGrid.VIEWTYPE.SHOP);
		On<ItemBuy>("Buy", "購入").type = ItemBuy.BUYTYPE.BUY;
		Gold("Price", LabelGold.TYPES.SHOPPRICE);
		Gold("Gold", LabelGold.TYPES.GOLD);
		Return();
	}

	static void Extract()
	{
		On<LabelShopSerif>("Serif").type = LabelShopSerif.SHOPTYPE.EXTRACT;
		Grid("ItemListGrid", ItemListGrid.VIEWTYPE.POSSESS);
		On<ItemBuy>("Extract", "抽出").type = ItemBuy.BUYTYPE.EXTRACT;
		Gold("Price", LabelGold.TYPES.EXTRACTPRICE);
		Gold("Gold", LabelGold.TYPES.GOLD);
		Return();
	}

	static void Archive()
	{
		GameObject list = Obj("ArchiveList");
		list.AddComponent<UIGrid>();
		list.AddComponent<ArchiveList>();
		Gold("ArchiveNum", LabelGold.TYPES.ARCHIVE);
		Return();
	}

	static void Config()
	{
		// Config plays MainBGM as well, giving ConfigSlider a MainBGM.instance to adjust.
		Music("MainBGM", "main").gameObject.AddComponent<MainBGM>();
		Slider("BgmSlider", "OnValueChange").gameObject.AddComponent<ConfigSlider>().type = ConfigSlider.SLIDER_TYPE.BGM;
		Slider("SeSlider", "OnValueChange").gameObject.AddComponent<ConfigSlider>().type = ConfigSlider.SLIDER_TYPE.SE;
		GameObject sound = Obj("ClickSound");
		sound.AddComponent<UIPlaySound>();
		sound.AddComponent<UIPlaySoundVolume>();
		On<UserNameChange>("UserName");
		On<ResetButton>("Reset", "データを消去");
		On<TestLabel>("TestLabel");
		Return();
	}
}

/// <summary>An inspector-wired button event: a click sends the message to the target.</summary>
public class Wire : MonoBehaviour
{
	public GameObject target;
	public string message;

	void OnClick()
	{
		// The message goes with no argument, to every script on target that defines it.
		target.SendMessage(message);
	}
}

/// <summary>A button that closes its panel: switches the panel's UIPanel off.</summary>
public class ClosePanel : MonoBehaviour
{
	public GameObject panel;

	void OnClick()
	{
		// Only the UIPanel is switched off: the object stays active, so Show still lists it but
		// none of its children, and enabling the UIPanel again shows them.
		panel.GetComponent<UIPanel>().enabled = false;
	}
}
