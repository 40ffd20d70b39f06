/*
 * Fires four shot controllers in the order 01, 03, 02, 04, 1.5 s apart. Bullet size is set from
 * the current weapon's strength level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BigNumber;

public class WuQi006 : WuQi {
	public UbhShotCtrl shotCtrl01;
	public UbhShotCtrl shotCtrl02;
	public UbhShotCtrl shotCtrl03;
	public UbhShotCtrl shotCtrl04;

	string NAME_ANIMATOR_ACTIVE = "m_created";
	void OnEnable() {

	}
	
	public override void WuQiActive(bool p_active) {
		int powLv = GameDataManager.Instance.gameData.FUWUQI_POOL [GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
		float atkScale = 1f;
		// Scale tiers: 1 at 32 and up, then 0.9, 0.8 and 0.7, and 0.6 below 8. For example, a
		// level of 20 gives 0.8.
		if (powLv >= 32) {
			atkScale = 1f;
		} else if (powLv >= 24) {
			atkScale = 0.9f;
		}else if (powLv >= 16) {
			atkScale = 0.8f;
		}else if (powLv >= 8) {
			atkScale = 0.7f;
		}else{
			atkScale = 0.6f;
		}
		
		shotCtrl01.m_shotList [0].m_shotObj.bulletSize = new Vector3 (atkScale, atkScale, atkScale);
		shotCtrl02.m_shotList [0].m_shotObj.bulletSize = new Vector3 (atkScale, atkScale, atkScale);
		shotCtrl03.m_shotList [0].m_shotObj.bulletSize = new Vector3 (atkScale, atkScale, atkScale);
		shotCtrl04.m_shotList [0].m_shotObj.bulletSize = new Vector3 (atkScale, atkScale, atkScale);
		
		activeState = p_active;
		if (p_active) {
			// Only the bullet prefab of shotCtrl01's first shot entry has its local scale reset to
			// one.
			shotCtrl01.m_shotList [0].m_shotObj.m_bulletPrefab.transform.localScale = Vector3.one;
			StartCoroutine(UpdateAI());
		} else {
			StopAllCoroutines();

			// Deactivation also stops each controller's running shot routine, not only the loop
			// that starts them.
			shotCtrl01.StopShotRoutine ();
			shotCtrl02.StopShotRoutine ();
			shotCtrl03.StopShotRoutine ();
			shotCtrl04.StopShotRoutine ();
		}
	}

	IEnumerator UpdateAI() {
		// Each controller fires once every 6 s.
		while (activeState) {
			shotCtrl01.StartShotRoutine ();
			yield return new WaitForSeconds (1.5f);
			shotCtrl03.StartShotRoutine ();
			yield return new WaitForSeconds (1.5f);
			shotCtrl02.StartShotRoutine ();
			yield return new WaitForSeconds (1.5f);
			shotCtrl04.StartShotRoutine ();
			yield return new WaitForSeconds (1.5f);
		}
	}
	
}
