// The host's resources: what Resources.Load finds (flags, the prefabs of units, HP bar, chat bubble,
// players and the death effect), all built in code with blank sprites.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterResources()
	{
		foreach (string country in new[] { "jp", "us", "gb", "fr" }) Resources.Register("Textures/Flags/" + country, Sprite(country));
	}
}
