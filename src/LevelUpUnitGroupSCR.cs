/*
 * Shows only the unit model for the unit being levelled up. For each child, Awake looks up the
 * object named "LevelAlpaca" plus a number starting at 1 and turns it on only when that number
 * matches m_LevelUpUnitID.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpUnitGroupSCR : MonoBehaviour {

	public List<GameObject> m_UnitObj;
	public GameObject tmpObj;

	void Awake () {
		for(int i=0; i<gameObject.transform.childCount; i++)
		{
			// GameObject.Find searches the whole scene, not just this object's children. Only the
			// child count is used here, to decide how many names to try.
			m_UnitObj.Add(GameObject.Find("LevelAlpaca" + (i+1).ToString()));

			if(SingletonMonoBehaviour<UsersUnitStatus_NowSCR>.Instance.m_LevelUpUnitID == i+1)
			{
				m_UnitObj[i].SetActive(true);
			}
			else
			{
				m_UnitObj[i].SetActive(false);
			}
		}
	}
}
