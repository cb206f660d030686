// The host's _Lobby: header, paged content, deck and collection, the three shop windows with their
// popups, the chest slots with their popup, and the gem window with its Purchaser.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The cache keeps one Sprite per name, so the same name always returns the same instance.
	/// </summary>
	static readonly Dictionary<string, Sprite> s_Sprites = new Dictionary<string, Sprite>();

	static Sprite Sprite(string name)
	{
		// A miss creates the sprite and stores it in one statement.
		if (!s_Sprites.TryGetValue(name, out Sprite s)) s_Sprites[name] = s = new Sprite(name);
		return s;
	}

	/// <summary>An icon's animator: its UnitID picks the unit's picture.</summary>
	static Animator UnitIcon(GameObject go)
	{
		// The Image is added only if missing, because the rule below writes its sprite every time
		// it runs.
		if (go.GetComponent<Image>() == null) go.AddComponent<Image>();
		return Anim(go, a =>
		{
			int id = a.GetInteger("UnitID");
			// A positive ID picks a cached sprite, for example 3 gives "Alpaca3". Zero or a
			// negative ID clears the sprite, and the host then stops printing that image.
			a.GetComponent<Image>().sprite = id > 0 ? Sprite("Alpaca" + id) : null;
			// The state name carries the ID even when it is zero, for example "Unit0".
			return ("Unit" + id, "");
		});
	}

	static void Lobby()
	{
		// The scene manager is created before the canvas.
		Obj("LobbySceneManager").AddComponent<LobbySceneManagerSCR>();
		GameObject canvas = UI("Canvas", null);

		// ---- header
		GameObject header = UI("HeaderGroup", canvas);
		GameObject gold = UI("CoinDisplay", header);
		gold.AddComponent<CoinDisplaySCR>().m_Text = Label("TextGold", gold);
		GameObject rate = UI("RateGroup", header);
		rate.AddComponent<RateGroupSCR>().m_Text = Label("TextRate", rate);
		GameObject rank = UI("RankDisplay", header);
		RankDisplaySCR rankDisplay = rank.AddComponent<RankDisplaySCR>();
		rankDisplay.m_Text = Label("TextRank", rank);
		rankDisplay.m_TextExp = Label("TextExp", rank);
		rankDisplay.m_Slider = Bar("RankSlider", rank);
		Image flag = Img("ImageFlag", header);
		flag.gameObject.AddComponent<ImageFlagSCR>().m_FlagImage = flag;
		Image logo = Img("ImageLogo", header);
		LocalizeImageSCR localize = logo.gameObject.AddComponent<LocalizeImageSCR>();
		localize.m_Image = logo;
		localize.m_Sprite = new[] { Sprite("Logo_ja"), Sprite("Logo_en") };
		Text fps = Label("TextFPS", header);
		fps.gameObject.AddComponent<FPSManagerSCR>().m_Text = fps;

		// ---- pages: 0 shop, 1 chests, 2 deck
		GameObject content = UI("Content", canvas);
		ContentControllerSCR contentController = content.AddComponent<ContentControllerSCR>();
		contentController.m_RectTransform = content.GetComponent<RectTransform>();
		// By the page list above, ID 1 opens the lobby on the chests page. The object is named
		// "Content" so the host prints its y position.
		contentController.m_ID = 1;
		CardShop(content);
		GoldShop(content);
		ChestShop(content);
		ChestSlots(content);
		Deck(content);

		// ---- gems
		GameObject purchaser = Obj("Purchaser");
		purchaser.AddComponent<Purchaser>();
		GameObject gem = UI("ImageGemWindow", canvas);
		// The window reaches the purchaser through its object rather than a lookup by name.
		gem.AddComponent<ImageGemWindowSCR>().m_Purchaser = purchaser.GetComponent<Purchaser>();
		Label("TextGemProduct", gem, "80 GEMS");
	}

	static void CardShop(GameObject content)
	{
		GameObject window = UI("ImageCardWindow", content);
		ShopCardManagerSCR shop = window.AddComponent<ShopCardManagerSCR>();
		for (int i = 0; i < 3; i++)
		{
			// Card names contain a space, such as "Card (0)", and Host.Tap joins the words back
			// together.
			GameObject card = Btn("Card (" + i + ")", window);
			ButtonShopCardSCR button = card.AddComponent<ButtonShopCardSCR>();
			button.m_TextUnitName = Label("TextUnitName", card);
			button.m_TextPrice = Label("TextPrice", card);
			button.m_TextRarity = Label("TextRarity", card);
			button.m_TextExp = Label("TextExp", card);
			button.m_AnimatorIcon = UnitIcon(UI("ImageUnitIcon", card));
			// "ImageExpBar" and "ExpGauge" contain "Bar" and "Gauge", so their widths are printed
			// each frame they change.
			button.m_ImageExpBar = Img("ImageExpBar", card);
			button.m_RectTransformExpGauge = UI("ExpGauge", card).GetComponent<RectTransform>();
		}
		GameObject detail = UI("CardDetail", content);
		CardDetailManagerSCR cardDetail = detail.AddComponent<CardDetailManagerSCR>();
		cardDetail.m_ObjBack = UI("CardDetailBack", detail);
		cardDetail.m_AnimatorUnitIcon = UnitIcon(UI("ImageUnitIcon", cardDetail.m_ObjBack));
		cardDetail.m_TextName = Label("TextQuestion", cardDetail.m_ObjBack);
		cardDetail.m_TextPrice = Label("TextPrice", cardDetail.m_ObjBack);
		cardDetail.m_TextExp = Label("TextExp", cardDetail.m_ObjBack);
		// "DetailExpBar" contains "Bar", so the detail popup's bar width prints as well.
		cardDetail.m_RectTransformExpBar = UI("DetailExpBar", cardDetail.m_ObjBack).GetComponent<RectTransform>();
		shop.m_CardDetailManagerSCR = cardDetail;
	}

	static void GoldShop(GameObject content)
	{
		GameObject window = UI("ImageGoldWindow", content);
		ShopGoldManagerSCR shop = window.AddComponent<ShopGoldManagerSCR>();
		// These are display strings, comma included, and they are put straight into the labels.
		string[] prices = { "60", "500", "4,500" };
		for (int i = 0; i < 3; i++)
		{
			GameObject pack = Btn("Gold (" + i + ")", window);
			pack.AddComponent<ButtonShopGoldSCR>().m_TextGemPrice = Label("TextGemPrice", pack, prices[i]);
		}
		GameObject detail = UI("GoldDetail", content);
		GoldDetailManagerSCR goldDetail = detail.AddComponent<GoldDetailManagerSCR>();
		goldDetail.m_ObjBack = UI("GoldDetailBack", detail);
		goldDetail.m_AnimatorGoldImage = Anim(UI("ImageGold", goldDetail.m_ObjBack));
		goldDetail.m_Text0 = Label("TextQuestion", goldDetail.m_ObjBack);
		goldDetail.m_Text1 = Label("TextContents", goldDetail.m_ObjBack);
		goldDetail.m_TextGemNum = Label("TextGemNum", goldDetail.m_ObjBack);
		shop.m_GoldDetailManagerSCR = goldDetail;
	}

	static void ChestShop(GameObject content)
	{
		GameObject window = UI("ImageTreasureChestWindow", content);
		ShopTreasureChestManagerSCR shop = window.AddComponent<ShopTreasureChestManagerSCR>();
		for (int i = 0; i < 3; i++)
		{
			GameObject chest = Btn("Chest (" + i + ")", window);
			ButtonShopTreasureChestSCR button = chest.AddComponent<ButtonShopTreasureChestSCR>();
			button.m_TextChestName = Label("TextChestName", chest);
			button.m_TextGemPrice = Label("TextGemPrice", chest);
		}
		GameObject detail = UI("TreasureChestDetail", content);
		TreasureChestDetailManagerSCR chestDetail = detail.AddComponent<TreasureChestDetailManagerSCR>();
		chestDetail.m_ObjBack = UI("TreasureChestDetailBack", detail);
		chestDetail.m_AnimatorTreasureChestImage = Anim(UI("ImageTreasureChest", chestDetail.m_ObjBack));
		chestDetail.m_TextName = Label("TextName", chestDetail.m_ObjBack);
		chestDetail.m_TextGold = Label("TextGold", chestDetail.m_ObjBack);
		chestDetail.m_TextCardNum = Label("TextCardNum", chestDetail.m_ObjBack);
		chestDetail.m_TextGemNum = Label("TextGemNum", chestDetail.m_ObjBack);
		shop.m_TreasureChestDetailManagerSCR = chestDetail;
	}

	static void ChestSlots(GameObject content)
	{
		GameObject detailObj = UI("PositionChestDetail", content);
		PositionChestDetailManagerSCR detail = detailObj.AddComponent<PositionChestDetailManagerSCR>();
		// The back panel is stored on the detail manager and kept in a local, so the children
		// below attach to it.
		GameObject back = detail.m_ObjBack = UI("PositionChestDetailBack", detailObj);
		detail.m_AnimatorTreasureChestImage = Anim(UI("ImageTreasureChest", back));
		detail.m_TextArena = Label("TextStage", back);
		detail.m_TextName = Label("TextName", back);
		detail.m_TextGold = Label("TextGold", back);
		detail.m_TextCardNum = Label("TextCardNum", back);
		detail.m_ObjUnlockButton = UI("UnlockButton", back);
		// The unlock label's language is fixed at build time.
		Label("TextUnlock", detail.m_ObjUnlockButton, L("開封する", "UNLOCK"));
		detail.m_TextUnlockTime = Label("TextUnlockTime", detail.m_ObjUnlockButton);
		detail.m_ObjGemGroup = UI("GemGroup", back);
		detail.m_TextGemNum = Label("TextGemNum", detail.m_ObjGemGroup);
		detail.m_ObjTextAnyOpen = Label("TextAnyOpen", back, L("他の宝箱を開けています", "Another chest is opening")).gameObject;
		detail.m_ObjUnlockGroup = UI("UnlockGroup", back);
		detail.m_TextTimer = Label("TextTimer", detail.m_ObjUnlockGroup);

		GameObject group = UI("TreasureChestPositionGroup", content);
		TreasureChestPositionGroupSCR positionGroup = group.AddComponent<TreasureChestPositionGroupSCR>();
		// All four slots link to the same group and share one detail popup.
		for (int i = 0; i < 4; i++)
		{
			GameObject slot = Btn("TreasureChestPosition (" + i + ")", group);
			TreasureChestPositionControllerSCR controller = slot.AddComponent<TreasureChestPositionControllerSCR>();
			controller.m_TreasureChestPositionGroupSCR = positionGroup;
			controller.m_PositionChestDetailManagerSCR = detail;
			controller.m_ObjChest = UI("ImageChest", slot);
			controller.m_AnimatorChest = Anim(controller.m_ObjChest);
			controller.m_TextTimeLimit = Label("TextTimeLimit", controller.m_ObjChest);
			positionGroup.m_TreasureChestPositionControllerSCR[i] = controller;
		}
	}

	static GameObject DeckIcon(string name, GameObject parent, DeckGroupSCR deck, DeckCollectionGroupSCR collection, bool isDeck)
	{
		GameObject icon = Btn(name, parent);
		Anim(icon);
		DeckIconSCR script = icon.AddComponent<DeckIconSCR>();
		script.m_IsDeck = isDeck;
		script.m_DeckGroupSCR = deck;
		script.m_DeckCollectionGroupSCR = collection;
		GameObject image = UI("ImageDeckIcon", icon);
		script.m_AnimatorIcon = UnitIcon(image);
		// The back image is the one the icon animator sets. "ImageUnitIcon" is a separate child
		// Image.
		script.m_BackImage = image.GetComponent<Image>();
		script.m_UnitImage = Img("ImageUnitIcon", image);
		GameObject info = Btn("ButtonInfo", icon);
		ButtonInfoSCR buttonInfo = script.m_ButtonInfoSCR = info.AddComponent<ButtonInfoSCR>();
		buttonInfo.m_ImageInfo = info.GetComponent<Image>();
		buttonInfo.m_Sprite = new[] { Sprite("InfoNotReady"), Sprite("InfoLevelUp") };
		// The level-up group starts inactive, so only the not-ready text shows at first.
		buttonInfo.m_TextObj = new[] { Label("TextNotReady", info, L("準備中", "NOT READY")).gameObject, UI("InfoLevelUpGroup", info, false) };
		Label("TextLevelUp", buttonInfo.m_TextObj[1], L("レベルアップ", "LEVEL UP"));
		buttonInfo.m_TextNum = Label("TextInfoNum", buttonInfo.m_TextObj[1]);
		return icon;
	}

	static void Deck(GameObject content)
	{
		GameObject deckObj = UI("DeckGroup", content);
		DeckGroupSCR deck = deckObj.AddComponent<DeckGroupSCR>();
		GameObject collectionObj = UI("DeckCollectionGroup", content);
		DeckCollectionGroupSCR collection = collectionObj.AddComponent<DeckCollectionGroupSCR>();
		deck.m_DeckCollectionGroupSCR = collection;
		// Five deck icons are marked as deck members. The collection's icon below is not marked.
		for (int i = 0; i < 5; i++) DeckIcon("DeckIcon (" + i + ")", deckObj, deck, collection, true);

		GameObject scroll = UI("ScrollView", collectionObj);
		scroll.AddComponent<LongPressScroll>();
		GameObject contents = UI("Contents", scroll);
		// The collection icon is built once under "Contents" and stored as the prefab the
		// collection copies.
		GameObject template = DeckIcon("DeckUsersIcon", contents, deck, collection, false);
		LongPressButton press = template.AddComponent<LongPressButton>();
		// A long press calls "_TapIcon" by name on the icon's DeckIconSCR.
		press.onLongPress.AddPersistentListener(template.GetComponent<DeckIconSCR>(), "_TapIcon");
		collection.m_PrefabDeckIcon = template;
	}
}
