/*
 * Shows the chest being opened and a count of units still to reveal. Start reads the unit count
 * from the scene manager, then activates the open and closed chest objects for the chest shape.
 * Each _SetUnitNum call lowers the count by one, never below zero.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ImageTreasureChestOpenSCR : MonoBehaviour {
    public TreasureChestOpenSceneManagerSCR m_TreasureChestOpenSceneManagerSCR;
    public Animator m_Animator;

    public List<GameObject> m_ChestOpenList = new List<GameObject>();
    public List<GameObject> m_ChestCloseList = new List<GameObject>();

    public Text m_TextUnitNum;

	public int m_UnitNum;
	public int m_TreasureChestType;

	void Start () {
		m_UnitNum = m_TreasureChestOpenSceneManagerSCR.m_UnitIDList.Count;
		m_TextUnitNum.text = m_UnitNum.ToString();

		// The shape string is parsed as an index; a non-numeric value throws FormatException, and
		// the index must fit both lists.
		m_TreasureChestType = int.Parse(TreasureChestManagerSCR.Instance.m_TreasureChestShape);

		m_ChestOpenList[m_TreasureChestType].SetActive(true);
		m_ChestCloseList[m_TreasureChestType].SetActive(true);
	}
	
	void Update () {

	}

	public void _SetUnitNum(){

		m_UnitNum--;

		if(m_UnitNum < 0){
			m_UnitNum = 0;
		}

		m_TextUnitNum.text = m_UnitNum.ToString();
	}
	
}
