public static partial class Scenes
{
	static void RegisterResources() { }
	static void Lobby() { }
	static void LevelUp() { }
	static void TreasureChestOpen() { }
	static void Matching() { }
	static void Battle(bool cpu) { }
	static void Result() { }
}
