/*
 * Fires shot controllers 01 and 02 together, then 03 and 04 half a round later. The round length
 * depends on the current weapon's strength level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BigNumber;

public class WuQi008 : WuQi {
	public UbhShotCtrl shotCtrl01;
	public UbhShotCtrl shotCtrl02;
	public UbhShotCtrl shotCtrl03;
	public UbhShotCtrl shotCtrl04;

	float _shotSpeed = 0.2f;

	void OnEnable() {

	}

	public override void WuQiActive(bool p_active) {
		int powLv = GameDataManager.Instance.gameData.FUWUQI_POOL [GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
		// Round length: 0.2 s at 32 and up, then 0.3, 0.4 and 0.6 s, and 0.8 s below 8. At level
		// 16, each pair fires every 0.4 s, 0.2 s after the other pair.
		if (powLv >= 32) {
			_shotSpeed = 0.2f;
		} else if (powLv >= 24) {
			_shotSpeed = 0.3f;
		}else if (powLv >= 16) {
			_shotSpeed = 0.4f;
		}else if (powLv >= 8) {
			_shotSpeed = 0.6f;
		}else{
			_shotSpeed = 0.8f;
		}
		activeState = p_active;
		if (p_active) {
			StartCoroutine(UpdateAI());
		} else {
			StopAllCoroutines();
		}
	}
	
	IEnumerator UpdateAI() {
		while (activeState) {
			shotCtrl01.StartShotRoutine ();
			shotCtrl02.StartShotRoutine ();
			yield return new WaitForSeconds (_shotSpeed / 2);
			shotCtrl03.StartShotRoutine ();
			shotCtrl04.StartShotRoutine ();
			yield return new WaitForSeconds (_shotSpeed / 2);
		}
	}
}
