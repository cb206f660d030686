/*
 * Drives whole battles through the game host and checks what they lead to: spawning from the deck
 * and paying energy, the CPU's matching and its error path, the Own scene's mirrored deck, and the
 * combat rules of targeting, damage, death and leaving the field. Most tests call QuietCpu first,
 * which empties the CPU's unit list, so only the player's units take the field. Cpu() leaves each
 * test in the running _CPU battle. Each test reads and sets fields on scene components that it
 * finds by name, then lets time pass through Frame, Wait or WaitUntil before asserting.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests
{
	[Fact]
	public void AUnitWalksToTheEnemyTowerAndItsFallWinsTheBattle()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		Assert.Equal("ラマ次郎", Host.TextOf("TextName1"));
		Assert.Equal("アルパカ太郎", Host.TextOf("TextName0"));
		Assert.Equal("us", Host.Find<UnityEngine.UI.Image>("ImageFlag1").sprite.name);

		PlayerManagerSCR player = Host.Find<PlayerManagerSCR>("PlayerManager");
		// Energy is awaited rather than set, so this also checks that it builds up to 10 on its
		// own within 15 seconds.
		host.WaitUntil(() => player.m_Energy == 10, 15f);
		Assert.Equal("10", Host.TextOf("TextEnergy"));
		host.Command("tap ButtonDeck (0) _TapButtonDeck");
		// 10 before the tap and 7 after, so the first deck unit costs 3.
		Assert.Equal(7, player.m_Energy);
		StatusSCR tower1 = Host.Find<StatusSCR>("Tower1");
		// Lowering the tower's hp keeps the fight short: at 44 per hit, three hits (132) are more
		// than the 100 it has.
		tower1.m_UnitStatus.hp = 100;
		StatusSCR unit = Battles.Units().Single(u => u.name == "Alpaca1");
		Assert.True(host.WaitUntil(() => tower1.m_UnitStatus.hp < 100, 40f));
		Assert.Equal(330, unit.m_UnitStatus.hp);				// level 2 stats from the player's units
		// One hit has landed, so the loss of 44 is a single attack's damage.
		Assert.Equal(100 - 44, tower1.m_UnitStatus.hp);

		JudgeManagerSCR judge = Host.Find<JudgeManagerSCR>("JudgeManager");
		// m_Judge stays 99 while nothing is decided, as DamageTakesHpToZeroAndTheUnitDies also
		// checks.
		Assert.True(host.WaitUntil(() => judge.m_Judge != 99, 10f));
		Assert.Equal((byte)JudgeManagerSCR.JudgeName.WIN, judge.m_Judge);
		// One more frame lets the result scene load after the judge has been set.
		host.Frame();
		Assert.True(SceneManager.GetSceneByName("_Result").isLoaded);
		Assert.True(Host.Find<MainSceneManagerSCR>("MainSceneManager").m_IsStop);
		Assert.False(Host.Find<Animator>("PanelUnder").GetBool("Begin"));
		// After a further second the result must still be WIN and not be overwritten.
		host.Wait(1f);
		Assert.Equal((byte)JudgeManagerSCR.JudgeName.WIN, judge.m_Judge);

		host.Command("tap MainSceneManager _LeaveRoom");
		Assert.Equal("_Lobby", Host.ActiveScene);
	}

	[Fact]
	public void TooLittleEnergySpawnsNothing()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		PlayerManagerSCR player = Host.Find<PlayerManagerSCR>("PlayerManager");
		player.m_Energy = 3;
		host.Command("tap ButtonDeck (1) _TapButtonDeck");			// unit 2 costs 4
		// Energy is left unchanged when a card cannot be paid for.
		Assert.Equal(3, player.m_Energy);
		Assert.Equal(2, Battles.Units().Length);					// the towers only
	}

	[Theory]
	[InlineData("{\"status\":\"error\"}")]
	[InlineData("")]												// an empty reply
	public void TheCpuDownloadsErrorGoesBackToTheLobby(string reply)
	{
		using Game game = new Game();
		// The reply replaces the CPU matching file in this test's copy of the server data; each
		// case must end in _Reload with the red message and then return to _Lobby.
		game.Write("battle_cpu_match", reply);
		Host host = game.Lobby();
		host.Command("tap LobbySceneManager _SceneJump _Matching");
		Assert.True(host.WaitUntil(() => Host.ActiveScene == "_Reload", 20f));
		Assert.Equal("対戦相手が見つかりませんでした。。。", ErrorMessageManagerSCR.Instance.m_Text.text);
		Assert.Equal(Color.red, ErrorMessageManagerSCR.Instance.m_Text.color);
		Assert.True(host.WaitUntil(() => Host.ActiveScene == "_Lobby", 10f));
	}

	[Fact]
	public void TheCpuSpawnsItsUnitsGrownByLevelAtItsTower()
	{
		using Game game = new Game();
		// Without QuietCpu the CPU keeps its deck of four units.
		Host host = game.Cpu();
		CPUManagerSCR cpu = Host.Find<CPUManagerSCR>("CPUManager");
		Assert.Equal(4, cpu.m_UnitStatusCPUList.Count);
		// unit 1 at level 3: 300 -> ceil(300 * 1.1) = 330 -> ceil(330 * 1.1) = 363
		Assert.Equal(363, cpu.m_UnitStatusCPUList[0].hp);
		cpu.m_Energy = 10;
		// Only unit 1 is left, so the next CPU spawn is Alpaca1, with 10 energy to pay for it.
		cpu.m_UnitStatusCPUList.RemoveRange(1, 3);
		host.Command("key C");
		// Network ID 1 marks the CPU's side; the player's units have 0, as the squad test checks.
		StatusSCR unit = Battles.Units().Single(u => u.m_NetworkID == 1 && u.name == "Alpaca1");
		Assert.False(unit.m_IsMine);
		host.Wait(1f);
		Assert.True(unit.transform.position.x < 7.9f);				// walking left from Tower1
		// A y rotation of 180 turns the CPU unit to face the player's side.
		Assert.Equal(180f, unit.transform.localEulerAngles.y);
	}
}

public class OwnBattleTests
{
	[Fact]
	public void TheOwnSceneFightsACpuThatMirrorsTheDeck()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		host.Command("load _Own");
		Assert.Equal("_Own", Host.ActiveScene);
		host.Frame();
		// The CPU takes the player's name from TextName0 with "CPU" appended.
		Assert.Equal("アルパカ太郎CPU", Host.TextOf("TextName1"));
		CPUManagerSCR cpu = Host.Find<CPUManagerSCR>("CPUManager");
		// The CPU's list holds the same unit ids as the player's deck.
		Assert.Equal(new[] { 1, 2, 3, 4 }, cpu.m_UnitStatusCPUList.ConvertAll(u => u.id));
		Assert.Equal(330, cpu.m_UnitStatusCPUList[0].hp);			// the player's own level-2 unit
	}
}

public class CombatRuleTests
{
	/// <summary>
	/// Sets energy to 10 so that any card can be paid for, then returns the first unit after the
	/// ones counted before the tap, which relies on new units being listed last.
	/// </summary>
	static StatusSCR Spawn(Host host, int deckButton)
	{
		Host.Find<PlayerManagerSCR>("PlayerManager").m_Energy = 10;
		int before = Battles.Units().Length;
		host.Command("tap ButtonDeck (" + deckButton + ") _TapButtonDeck");
		return Battles.Units().Skip(before).First();
	}

	[Fact]
	public void ASquadSpawnsAllItsUnitsOnTheOwnSide()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		Spawn(host, 3);												// unit 4: a squad of three
		StatusSCR[] squad = Battles.Units().Where(u => u.name.StartsWith("Alpaca4")).ToArray();
		Assert.Equal(3, squad.Length);
		// Every member of the squad is on the player's side.
		Assert.All(squad, u => Assert.Equal(0, u.m_NetworkID));
		host.Wait(1f);
		Assert.All(squad, u => Assert.True(u.transform.position.x > -7.5f));	// all walk right
	}

	[Fact]
	public void TheNearestAllowedEnemyInRangeIsTheTarget()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		StatusSCR mine = Spawn(host, 0);
		CharacterControllerSCR controller = mine.GetComponent<CharacterControllerSCR>();
		host.Frame();
		Vector3 tower = Host.Find("Tower1").transform.position;
		mine.transform.position = tower - new Vector3(1.6f, 0f, 0f);	// out of its 1.2 reach
		host.Frame();
		// 1.6 away is beyond reach, so no target is chosen.
		Assert.Null(controller.m_TargetObj);

		// 1.0 away is inside the 1.2 reach, so the tower becomes the target on the next frame.
		mine.transform.position = tower - new Vector3(1f, 0f, 0f);
		host.Frame();
		Assert.Equal("Tower1", controller.m_TargetObj.name);
		host.Wait(0.1f);
		// After 0.1 seconds the animator is in a state tagged Attack.
		Assert.True(mine.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Attack"));

		// attack target 3 may not hit unit type 8
		mine.m_UnitStatus.attack_target = 3;
		// Giving the tower unit type 8 makes it a type that attack target 3 excludes, so the
		// target is cleared even though it is in reach.
		Host.Find<StatusSCR>("Tower1").m_UnitStatus.id = 8;
		host.Frame();
		Assert.Null(controller.m_TargetObj);
	}

	[Fact]
	public void DamageTakesHpToZeroAndTheUnitDies()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		StatusSCR unit = Spawn(host, 0);
		host.Frame();
		unit._Damage(0, Vector3.zero);
		// A zero hit leaves the level-2 hp of 330 unchanged.
		Assert.Equal(330, unit.m_UnitStatus.hp);
		unit._Damage(400, Vector3.zero);
		// 400 is more than 330, and hp stops at 0 rather than going to -70.
		Assert.Equal(0, unit.m_UnitStatus.hp);
		Assert.True(unit.m_IsDeath);
		host.Frame();
		// A frame later the unit is destroyed, so it tests false as a Unity object.
		Assert.False(unit);
		Assert.NotNull(Host.Find("DeathEffect(Clone)"));
		host.Wait(1.1f);
		// The death effect is gone within 1.1 seconds.
		Assert.Null(Host.Find("DeathEffect(Clone)"));
		// Losing a unit decides nothing: the judge stays at 99.
		Assert.Equal((byte)99, Host.Find<JudgeManagerSCR>("JudgeManager").m_Judge);
	}

	[Fact]
	public void AUnitWalkingOffTheFieldIsRemoved()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		StatusSCR unit = Spawn(host, 0);
		host.Frame();
		// x 10.5 puts the unit past the field's edge, and it must be removed within 5 seconds.
		unit.transform.position = new Vector3(10.5f, 0f, 0f);
		Assert.True(host.WaitUntil(() => !unit, 5f));
	}

	[Fact]
	public void TheShotHurtsFromAfar()
	{
		using Game game = new Game();
		game.QuietCpu();
		Host host = game.Cpu();
		StatusSCR archer = Spawn(host, 2);							// unit 3 shoots 4 far
		host.Frame();
		archer.transform.position = new Vector3(4.5f, 0f, 0f);
		StatusSCR tower1 = Host.Find<StatusSCR>("Tower1");
		Assert.True(host.WaitUntil(() => tower1.m_UnitStatus.hp < 1500, 5f));
		// Tower1 starts at 1500 hp and one shot takes 50.
		Assert.Equal(1500 - 50, tower1.m_UnitStatus.hp);
		// The archer stays short of x 5, shooting from where it stands instead of closing in.
		Assert.True(archer.transform.position.x < 5f);
	}
}
