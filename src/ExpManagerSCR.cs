using System.Collections.Generic;

/// <summary>
/// Experience and gold tables, index = level - 1; filled by UsersLevelMasterSCR.
/// </summary>
public class ExpManagerSCR : SingletonMonoBehaviour<ExpManagerSCR> {
	public List<int> m_UsersLevelUpExp = new List<int>();		// プレイヤーのレベルアップ経験値
	public List<int> m_ExpNormalUnit = new List<int>();
	public List<int> m_ExpRareUnit = new List<int>();
	public List<int> m_ExpSuperRareUnit = new List<int>();
	public List<int> m_GoldNormalUnit = new List<int>();
	public List<int> m_GoldRareUnit = new List<int>();
	public List<int> m_GoldSuperRareUnit = new List<int>();
}
