// The host's scenes loaded over the lobby: _LevelUp and _TreasureChestOpen.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the level-up screen and connects its texts, icons, bar and unit images to the manager
	/// component.
	/// </summary>
	static void LevelUp()
	{
		GameObject canvas = UI("LevelUpCanvas", null);
		GameObject group = UI("LevelUpGroup", canvas);
		LevelUpSceneManagerSCR manager = Btn("LevelUpSceneManager", group).AddComponent<LevelUpSceneManagerSCR>();
		// the phase follows "Phase"; phases 0, 4 and 6 move on by themselves after a second
		manager.m_Animator = Anim(group, a =>
		{
			// The phase number is the last character of the state name, so "LevelUpGroup@Phase3"
			// gives 3, and an empty name gives 0.
			int phase = a.stateName.Length > 0 ? int.Parse(a.stateName.Substring(a.stateName.Length - 1)) : 0;
			// The animation never goes back: it takes the larger of the current phase and the
			// "Phase" parameter.
			int next = Math.Max(phase, a.GetInteger("Phase"));
			// For example, in Phase4 with the parameter still 4 and stateTime 1.2, next becomes 5.
			if (next == phase && (phase == 0 || phase == 4 || phase == 6) && a.stateTime >= 1f) next++;
			return ("LevelUpGroup@Phase" + next, "");
		});
		manager.m_AnimatorUnitIcon = UnitIcon(UI("ImageUnitIcon", group));
		manager.m_TextName = Label("TextName", group);
		manager.m_TextLevel = Label("TextLevel", group);
		manager.m_TextExp = Label("TextExp", group);
		manager.m_RectTransformExpBar = UI("LevelUpExpBar", group).GetComponent<RectTransform>();
		manager.m_RectTransformExpBar.sizeDelta = new Vector2(160, 26);
		string[] names = { "HP", "DamageParSecond", "Damage" };
		// These are the manager's own arrays, so writing into them fills its fields. Each array
		// needs at least two slots.
		Text[][] texts = { manager.m_TextHP, manager.m_TextDamageParSecond, manager.m_TextDamage };
		for (int i = 0; i < names.Length; i++)
		{
			texts[i][0] = Label("Text" + names[i], group);
			texts[i][1] = Label("Text" + names[i] + "Plus", group);
		}
		GameObject units = UI("LevelUpUnitGroup", group);
		// The six unit images are named and given sprites from 1 to 6.
		for (int i = 1; i <= 6; i++) Img("LevelAlpaca" + i, units).sprite = Sprite("Alpaca" + i);
		units.AddComponent<LevelUpUnitGroupSCR>();
	}

	static void TreasureChestOpen()
	{
		GameObject canvas = UI("TreasureChestOpenCanvas", null);
		TreasureChestOpenSceneManagerSCR manager = Obj("TreasureChestOpenSceneManager").AddComponent<TreasureChestOpenSceneManagerSCR>();

		GameObject chest = UI("ImageTreasureChestOpen", canvas);
		ImageTreasureChestOpenSCR chestOpen = chest.AddComponent<ImageTreasureChestOpenSCR>();
		chestOpen.m_TreasureChestOpenSceneManagerSCR = manager;
		chestOpen.m_Animator = Anim(chest, TriggerRule("Chest", "Begin", 0.5f));
		chestOpen.m_TextUnitNum = Label("TextUnitNum", chest);
		// Four chest types each get a hidden open and closed image, and index k of both lists is
		// type k.
		for (int type = 0; type < 4; type++)
		{
			Image open = Img("ChestOpen" + type, chest);
			open.sprite = Sprite("ChestOpen" + type);
			open.gameObject.SetActive(false);
			chestOpen.m_ChestOpenList.Add(open.gameObject);
			Image close = Img("ChestClose" + type, chest);
			close.sprite = Sprite("ChestClose" + type);
			close.gameObject.SetActive(false);
			chestOpen.m_ChestCloseList.Add(close.gameObject);
		}

		GameObject card = Btn("ImageChestUnitData", canvas);
		ImageChestUnitDataSCR unitData = card.AddComponent<ImageChestUnitDataSCR>();
		unitData.m_TreasureChestOpenSceneManagerSCR = manager;
		unitData.m_ImageTreasureChestOpenSCR = chestOpen;
		// a card's Begin plays for a second; its Idle trigger cuts it short
		unitData.m_Animator = Anim(card, a =>
		{
			// The Idle trigger is consumed before Begin is checked, so it is used up on every
			// evaluation.
			bool skip = a.ConsumeTrigger("Idle");
			// For example, at stateTime 0.4 with Idle set and no new Begin, the card goes to
			// CardIdle.
			if (a.ConsumeTrigger("Begin") || (a.stateTag == "Begin" && !skip && a.stateTime < 1f)) return ("CardBegin", "Begin");
			return ("CardIdle", "Idle");
		});
		unitData.m_BackImage = Img("ImageCardBack", card);
		unitData.m_UnitImage = Img("ImageCardUnit", card);
		// Card backs are indexed by rarity 0 to 2, and unit sprites are stored at index id - 1.
		for (int rarity = 0; rarity < 3; rarity++) unitData.m_BackSprite.Add(Sprite("CardBack" + rarity));
		for (int id = 1; id <= 6; id++) unitData.m_UnitSprite.Add(Sprite("Alpaca" + id));
		unitData.m_RarityText = Label("TextRarity", card);
		unitData.m_LevelText = Label("TextLevel", card);
		unitData.m_ExpText = Label("TextExp", card);
		unitData.m_ExpSlider = Bar("ExpSlider", card);
		unitData.m_NameText = Label("TextName", card);
		unitData.m_GetNumText = Label("TextGetNum", card);
	}
}
