// The host's resources: what Resources.Load finds (flags, the units, the HP bar, the chat bubble, the
// players and the death effect), all built in code with blank sprites.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>A unit's states: Damage for its clip after the trigger, Attack for one clip then a frame
	/// out of it, else Walk or Idle.</summary>
	static (string, string) UnitRule(Animator a)
	{
		if (a.ConsumeTrigger("Damage") || (a.stateTag == "Damage" && a.stateTime < 0.2f)) return ("Damage", "Damage");
		if (a.GetBool("Attack")) return a.stateName == "Attack" && a.stateTime >= 1f ? ("AttackEnd", "") : ("Attack", "Attack");
		return a.GetBool("Walk") ? ("Walk", "Walk") : ("Idle", "Idle");
	}

	static void RegisterResources()
	{
		foreach (string country in new[] { "jp", "us", "gb", "fr" }) Resources.Register("Textures/Flags/" + country, Sprite(country));
		Engine.BuildPrefab(() =>
		{
			GameObject hp = UI("HP", null);
			HPBarSCR bar = hp.AddComponent<HPBarSCR>();
			bar.m_HudControl = hp.AddComponent<HudControl>();
			bar.m_Slider = hp.AddComponent<Slider>();
			bar.m_Slider.value = 1f;
			bar.m_ImageHpBar = Img("ImageHp", hp);
			bar.m_Text = Label("TextHP", hp);
			Resources.Register("Prefabs/HPBar", hp);

			GameObject death = Obj("DeathEffect");
			Anim(death);
			Resources.Register("Prefabs/DeathEffect", death);

			for (int id = 1; id <= 6; id++) Resources.Register("Prefabs/Character/Alpaca" + id, Unit(id, hp, id == 3));

			GameObject chat = UI("ChatWindow", null);
			chat.AddComponent<PhotonView>();
			ChatWindowSCR window = chat.AddComponent<ChatWindowSCR>();
			window.m_RectTransform = chat.GetComponent<RectTransform>();
			window.m_ImageWindow = chat.AddComponent<Image>();
			window.m_Obj = UI("ChatWindowObj", chat);
			window.m_Text = Label("TextChat", window.m_Obj);
			window.m_RectTransformText = window.m_Text.GetComponent<RectTransform>();
			// shown after its Begin until its State falls to 0, then Stay
			window.m_Animator = Anim(chat, a =>
			{
				if (a.ConsumeTrigger("Begin")) return ("ChatWindow@Begin", "Begin");
				if (a.stateName == "ChatWindow@Begin" && a.GetInteger("State") == 0) return ("ChatWindow@Stay", "Stay");
				return a.stateName == "" ? ("ChatWindow@Idle", "") : (a.stateName, a.stateTag);
			});
			Resources.Register("Prefabs/ChatWindow", chat);

			GameObject player = Obj("Player");
			player.AddComponent<PhotonView>();
			PlayerSCR playerSCR = player.AddComponent<PlayerSCR>();
			PlayerNetworkSCR network = player.AddComponent<PlayerNetworkSCR>();
			playerSCR.m_PlayerNetworkSCR = network;
			network.m_PlayerSCR = playerSCR;
			Resources.Register("Prefabs/Player", player);

			GameObject matching = Obj("PlayerMatchingObj");
			matching.AddComponent<PhotonView>();
			matching.AddComponent<PlayerMatchingObjSCR>();
			Resources.Register("Prefabs/PlayerMatchingObj", matching);
			return 0;
		});
	}

	/// <summary>A unit (or a tower): status, controller, collider, animator, network view, and a
	/// melee "Weapon" or a "Shot" with its hitbox.</summary>
	static GameObject Unit(int id, GameObject hpBar, bool shoots, string name = null)
	{
		GameObject unit = Obj(name ?? "Alpaca" + id);
		unit.tag = name == null ? "Character" : "Tower";
		unit.AddComponent<PhotonView>();
		unit.AddComponent<BoxCollider2D>().size = name == null ? new Vector2(0.8f, 1.2f) : new Vector2(2f, 3f);
		Anim(unit, UnitRule);
		StatusSCR status = unit.AddComponent<StatusSCR>();
		status.m_UnitStatus.id = id;
		unit.AddComponent<ObjNetworkSCR>();
		CharacterControllerSCR controller = unit.AddComponent<CharacterControllerSCR>();
		controller.m_PrefabCharacterHP = hpBar;
		controller.m_TargetTrans = unit.transform;
		controller.m_HPOffesetY = name == null ? 1.2f : 2f;
		if (name != null) return unit;
		if (shoots)
		{
			GameObject shot = Obj("Shot", unit);
			WeaponShotAOESCR weapon = shot.AddComponent<WeaponShotAOESCR>();
			weapon.m_StatusSCR = status;
			weapon.m_CharacterControllerSCR = controller;
			GameObject hit = Obj("ShotHit", shot);
			hit.tag = "AOE";
			weapon.m_Collider = hit.AddComponent<BoxCollider2D>();
			weapon.m_Collider.enabled = false;
		}
		else
		{
			GameObject near = Obj("Weapon", unit);
			near.tag = "AOE";
			WeaponNearAOESCR weapon = near.AddComponent<WeaponNearAOESCR>();
			weapon.m_StatusSCR = status;
			weapon.m_CharacterControllerSCR = controller;
			weapon.m_Collider = near.AddComponent<BoxCollider2D>();
			weapon.m_Collider.enabled = false;
		}
		return unit;
	}
}
