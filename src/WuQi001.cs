/*
 * Drives a four-sided weapon that fires in two alternating pairs: shot controllers 01 and 02, then
 * 03 and 04. Each activation reads the current weapon's strength level and sets the bullet size on
 * all four controllers. It then starts a looping coroutine that toggles each pair's animators
 * around its shots. Deactivation stops that loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BigNumber;

public class WuQi001 : WuQi {
	public Animator animatorLeft;
	public Animator animatorRight;
	public Animator animatorUp;
	public Animator animatorDown;
	public UbhShotCtrl shotCtrl01;
	public UbhShotCtrl shotCtrl02;
	public UbhShotCtrl shotCtrl03;
	public UbhShotCtrl shotCtrl04;
	/// <summary>
	/// Animator bool that is cleared just before a pair fires and set again 1.5 s after the pair
	/// fires.
	/// </summary>
	string NAME_ANIMATOR_ACTIVE = "m_created";

	void OnEnable() {

	}

	public override void WuQiActive(bool p_active) {
		int powLv = GameDataManager.Instance.gameData.FUWUQI_POOL [GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
		float atkScale = 1f;
		// Tiers: 32 and up gives 1, 24–31 gives 0.9, 16–23 gives 0.8, 8–15 gives 0.6 and below 8
		// gives 0.4. For example, a level of 10 yields bullets at 0.6 scale.
		if (powLv >= 32) {
			atkScale = 1f;
		} else if (powLv >= 24) {
			atkScale = 0.9f;
		}else if (powLv >= 16) {
			atkScale = 0.8f;
		}else if (powLv >= 8) {
			atkScale = 0.6f;
		}else{
			atkScale = 0.4f;
		}

		shotCtrl01.m_shotList [0].m_shotObj.bulletSize = new Vector3 (atkScale, atkScale, atkScale);
		shotCtrl02.m_shotList [0].m_shotObj.bulletSize = new Vector3 (atkScale, atkScale, atkScale);
		shotCtrl03.m_shotList [0].m_shotObj.bulletSize = new Vector3 (atkScale, atkScale, atkScale);
		shotCtrl04.m_shotList [0].m_shotObj.bulletSize = new Vector3 (atkScale, atkScale, atkScale);

		activeState = p_active;
		if (p_active) {
			StartCoroutine(UpdateAI());
		} else {
			StopAllCoroutines();
		}
	}

	/// <summary>
	/// One pass lasts about 6.04 s, since each pair takes 0.02 + 1.5 + 1.5 s. activeState is
	/// checked only at the top of each pass.
	/// </summary>
	IEnumerator UpdateAI() {
		while (activeState) {
			animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, false);
			animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, false);
			yield return new WaitForSeconds (0.02f);
			shotCtrl01.StartShotRoutine ();
			shotCtrl02.StartShotRoutine ();
			yield return new WaitForSeconds (1.5f);
			animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, true);
			animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, true);
			yield return new WaitForSeconds (1.5f);

			animatorUp.SetBool(NAME_ANIMATOR_ACTIVE, false);
			animatorDown.SetBool(NAME_ANIMATOR_ACTIVE, false);
			yield return new WaitForSeconds (0.02f);
			shotCtrl03.StartShotRoutine ();
			shotCtrl04.StartShotRoutine ();
			yield return new WaitForSeconds (1.5f);
			animatorUp.SetBool(NAME_ANIMATOR_ACTIVE, true);
			animatorDown.SetBool(NAME_ANIMATOR_ACTIVE, true);
			yield return new WaitForSeconds (1.5f);
		}
	}

}
