using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A unit icon of the deck screen, either a deck slot (m_IsDeck) or a collection icon. Its taps open
/// it, use a collection unit (change mode), put that unit into a tapped deck slot, and level the unit
/// up from its info button.
/// </summary>
public class DeckIconSCR : MonoBehaviour {
	public DeckGroupSCR m_DeckGroupSCR;
	public DeckCollectionGroupSCR m_DeckCollectionGroupSCR;
	public ButtonInfoSCR m_ButtonInfoSCR;
	public Image m_BackImage;
	public Image m_UnitImage;
	public Animator m_AnimatorIcon;			// UnitIDでユニットの絵
	public bool m_IsDeck;					// Deckのスロットか
	public int m_ListID;					// 持っていないユニットは-1
	public int m_UnitID;

	public void _SetID(int listID, int unitID) {
		m_UnitID = unitID;
		m_AnimatorIcon.SetInteger("UnitID", unitID);
		m_ListID = -1;
		foreach (UsersUnitStatusSCR.UsersUnitStatus users in UsersUnitStatusSCR.Instance.m_UsersUnitStatusList) {
			if (users.unit_id == unitID) m_ListID = listID;
		}
	}

	//アイコンをタップ
	public void _TapIcon() {
		if (m_IsDeck) {
			int slot = int.Parse(name.Substring(name.Length - 2, 1));
			// 変更モードならこのスロットに入れる
			if (m_DeckCollectionGroupSCR.m_IsChangeMode) {
				m_DeckGroupSCR._DeckChange(slot, m_DeckCollectionGroupSCR.m_ChangeUnitID);
				_SetID(slot, m_DeckCollectionGroupSCR.m_ChangeUnitID);
				m_DeckCollectionGroupSCR._IsActiveAllFalse();
				m_DeckCollectionGroupSCR._DeckCollectionIconReset();
				m_DeckGroupSCR._IsActiveAllFalse();
				SEManager.Instance._PlaySE(SEManager.SE.Decide);
				return;
			}
			m_DeckCollectionGroupSCR._IsActiveAllFalse();
			m_DeckGroupSCR._TapDeckGroup(slot);
		} else {
			m_DeckGroupSCR._IsActiveAllFalse();
			m_DeckCollectionGroupSCR._TapCollectionGroup(m_ListID);
		}
		m_ButtonInfoSCR._SetButtonInfo(m_UnitID);
	}

	//コレクションの「使う」ボタン
	public void _TapUse() {
		m_DeckCollectionGroupSCR.m_ChangeUnitID = m_UnitID;
		m_DeckCollectionGroupSCR._ChangeMode(true);
		SEManager.Instance._PlaySE(SEManager.SE.Button);
	}

	//インフォボタン(レベルアップできるときのみ)
	public void _TapInfo() {
		if (!m_ButtonInfoSCR.m_TextObj[1].activeSelf) {
			return;
		}
		int unitID = m_UnitID;
		StartCoroutine(APIManagerSCR.Instance._Request("unit_level_up", "&unit_id=" + unitID, data => {
			UsersUnitStatus_NowSCR.Instance.m_LevelUpUnitID = unitID;
			SceneManager.LoadSceneAsync("_LevelUp", LoadSceneMode.Additive);
		}));
	}
}
