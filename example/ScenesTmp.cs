public static partial class Scenes
{
	static void Matching() { }
	static void Battle(bool cpu) { }
	static void Result() { }
}
