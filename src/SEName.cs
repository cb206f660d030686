/// <summary>
/// Indices of SEManager.audioClip used by name.
/// </summary>
public static class SEName {
	public const int CLICK = 5;					// 閉じる音
	public const int TREASURE_CHEST_OPEN = 6;
}
