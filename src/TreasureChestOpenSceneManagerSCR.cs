using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The chest opening scene (loaded over the lobby): the units won, from the chest manager's result.
/// </summary>
public class TreasureChestOpenSceneManagerSCR : MonoBehaviour {
	public List<int> m_UnitIDList = new List<int>();
	public int[] m_UnitGetNum;

	void Awake() {
		m_UnitIDList = new List<int>(TreasureChestManagerSCR.Instance.m_UnitIDList);
		m_UnitGetNum = TreasureChestManagerSCR.Instance.m_UnitGetNum;
	}

	public void _UnloadScene() {
		SceneManager.UnloadScene("_TreasureChestOpen");
		DeviceStatusSCR.Instance._DownLoadAllAPI();
	}
}
