/*
 * Shows the player's level and experience bar. It polls the user status each frame and redraws
 * only when experience or level changes, and it skips the bar while the level-up experience table
 * is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankDisplaySCR : MonoBehaviour {
	public Text m_Text;
	public Text m_TextExp;
	public int m_Exp;
	public int m_ExpOld;
	public int m_Rank;
	public int m_RankOld;
	public Slider m_Slider;

	void Start () {
		this.m_Rank	= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.level;
		// Levels above the master maximum show MAX.
		if(SingletonMonoBehaviour<UsersLevelMasterSCR>.Instance.m_UsersLevelMax < m_Rank){
			m_TextExp.text = "MAX";
		}
		m_Text.text	= this.m_Rank.ToString("#,0");
		if(SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_UsersLevelUpExp.Count < 1){
			return;
		}
		UpdateSlider();
	}

	void Update () {
		if(SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_UsersLevelUpExp.Count < 1){
			return;		
			}
		this.m_Exp	= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.exp;
		this.m_Rank	= SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.level;
		// The old values start at 0, so the first frame with a nonzero experience or level
		// redraws.
		if (this.m_Exp != this.m_ExpOld || this.m_Rank != this.m_RankOld) {
			UpdateSlider ();
			this.m_ExpOld = this.m_Exp;
			this.m_RankOld	= this.m_Rank;
		}
	}

	void UpdateSlider(){
		//現在のレベルがMAXレベルならランクをレベルMAXにして終了。
		if (SingletonMonoBehaviour<UserStatusSCR>.Instance.m_UserStatusData.level == SingletonMonoBehaviour<UsersLevelMasterSCR>.Instance.m_UsersLevelMax) {
			this.m_Rank = SingletonMonoBehaviour<UsersLevelMasterSCR>.Instance.m_UsersLevelMax;
			this.m_Slider.value = 1;
			this.m_TextExp.text = "LEVEL MAX";
			if (this.m_Rank != this.m_RankOld) {
				this.m_RankOld	= this.m_Rank;
			}
			return;
		}
		// The table is indexed from 0 by level, so level 1 uses element 0. 150 of 600 experience
		// sets the bar to 0.25.
		int levelUpEXP = SingletonMonoBehaviour<ExpManagerSCR>.Instance.m_UsersLevelUpExp[this.m_Rank-1];
		this.m_Slider.value = (float)this.m_Exp / levelUpEXP;
		if (this.m_TextExp != null) {
			this.m_TextExp.text = this.m_Exp.ToString() + "/" + levelUpEXP.ToString ();
		}
		if(SingletonMonoBehaviour<UsersLevelMasterSCR>.Instance.m_UsersLevelMax < m_Rank){
			m_TextExp.text = "MAX";
		}
		m_Text.text	= this.m_Rank.ToString("#,0");
	}

}
