/*
 * Runs a homing weapon. Enemies entering warningRange are listed, and Update picks one at random
 * as the target. Update writes that target into the homing component on the shot object of each of
 * the four controllers. It clears the target again when that enemy dies or is deactivated.
 * Separately, UpdateAI animates and fires the four sides in turn: left, up, right, down. The
 * cooldown for this comes from the current weapon's strength level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BigNumber;

public class WuQi005 : WuQi {
	public GameObject warningRange;
	Transform _target;
	Enemy _targetEnemy;

	public Animator animatorLeft;
	public Animator animatorRight;
	public Animator animatorUp;
	public Animator animatorDown;
	public UbhShotCtrl shotCtrl01;
	public UbhShotCtrl shotCtrl02;
	public UbhShotCtrl shotCtrl03;
	public UbhShotCtrl shotCtrl04;

	/// <summary>
	/// Enemies inside warningRange. Update removes the target from this list once that enemy is
	/// dead or inactive.
	/// </summary>
	List<Enemy> _warningEnemy = new List<Enemy>();

	float _shotCd = 0.7f;
	string NAME_ANIMATOR_ACTIVE = "m_created";
	
	void Start () {
		Trigger2DEventListener.Get (warningRange).mTriggerEnter += WarningTriggerEnter;
		Trigger2DEventListener.Get (warningRange).mTriggerExit += WarningTriggerExit;
	}

	void OnEnable() {

	}

	public override void WuQiActive(bool p_active) {
		int powLv = GameDataManager.Instance.gameData.FUWUQI_POOL [GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
		// _shotCd tiers: 0.1 s at 32 and up, then 0.5, 1 and 1.5 s, and 2 s below 8.
		if (powLv >= 32) {
			_shotCd = 0.1f;
		} else if (powLv >= 24) {
			_shotCd = 0.5f;
		}else if (powLv >= 16) {
			_shotCd = 1f;
		}else if (powLv >= 8) {
			_shotCd = 1.5f;
		}else{
			_shotCd = 2f;
		}
		
		activeState = p_active;
		if (p_active) {
			StartCoroutine(UpdateAI());
		} else {
			StopAllCoroutines();
		}
	}

	IEnumerator UpdateAI() {
		// Each side runs: bool on, wait half the cooldown, bool off, wait 0.6 s, fire. A pass
		// takes 2 × _shotCd + 2.4 s, for example 2.6 s at level 32 and 6.4 s below level 8.
		while (activeState) {
			animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, true);
			yield return new WaitForSeconds (_shotCd / 2);
			animatorLeft.SetBool(NAME_ANIMATOR_ACTIVE, false);
			yield return new WaitForSeconds (0.6f);
			shotCtrl01.StartShotRoutine ();

			animatorUp.SetBool(NAME_ANIMATOR_ACTIVE, true);
			yield return new WaitForSeconds (_shotCd / 2);
			animatorUp.SetBool(NAME_ANIMATOR_ACTIVE, false);
			yield return new WaitForSeconds (0.6f);
			shotCtrl03.StartShotRoutine ();

			animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, true);
			yield return new WaitForSeconds (_shotCd / 2);
			animatorRight.SetBool(NAME_ANIMATOR_ACTIVE, false);
			yield return new WaitForSeconds (0.6f);
			shotCtrl02.StartShotRoutine ();

			animatorDown.SetBool(NAME_ANIMATOR_ACTIVE, true);
			yield return new WaitForSeconds (_shotCd / 2);
			animatorDown.SetBool(NAME_ANIMATOR_ACTIVE, false);
			yield return new WaitForSeconds (0.6f);
			shotCtrl04.StartShotRoutine ();
		}
	}

	void Update() {
		base.Update ();

		if (_target == null) {
			if (_warningEnemy.Count > 0) {
				// Random.Range with int bounds excludes the upper bound, so index stays within the
				// list.
				int index = Random.Range(0, _warningEnemy.Count);
				_target = _warningEnemy [index].transform;
				_targetEnemy = _warningEnemy [index];
				// The target is written onto the shot object referenced by each controller's first
				// shot entry, so all four controllers share one target.
				shotCtrl01.m_shotList [0].m_shotObj.gameObject.GetComponent<UbhHomingShot> ().m_targetTransform = _target;
				shotCtrl02.m_shotList [0].m_shotObj.gameObject.GetComponent<UbhHomingShot> ().m_targetTransform = _target;
				shotCtrl03.m_shotList [0].m_shotObj.gameObject.GetComponent<UbhHomingShot> ().m_targetTransform = _target;
				shotCtrl04.m_shotList [0].m_shotObj.gameObject.GetComponent<UbhHomingShot> ().m_targetTransform = _target;
			}
		} else {
			// This branch only clears and returns, so a new target is picked on the frame after
			// the old one dies or is deactivated.
			if (_targetEnemy.hp <= 0 || _targetEnemy.gameObject.activeSelf == false) {
				_target = null;
				shotCtrl01.m_shotList [0].m_shotObj.gameObject.GetComponent<UbhHomingShot> ().m_targetTransform = null;
				shotCtrl02.m_shotList [0].m_shotObj.gameObject.GetComponent<UbhHomingShot> ().m_targetTransform = null;
				shotCtrl03.m_shotList [0].m_shotObj.gameObject.GetComponent<UbhHomingShot> ().m_targetTransform = null;
				shotCtrl04.m_shotList [0].m_shotObj.gameObject.GetComponent<UbhHomingShot> ().m_targetTransform = null;
				if (_warningEnemy.Contains (_targetEnemy)) {
					_warningEnemy.Remove (_targetEnemy);
				}
				return;
			}
		}
	}

	void WarningTriggerEnter(Collider2D p_other){
		if (p_other.name.Contains ("Enemy")) {
			_warningEnemy.Add (p_other.transform.parent.GetComponent<Enemy> ());
		}
	}
	
	void WarningTriggerExit(Collider2D p_other){
		if (p_other.name.Contains ("Enemy")) {
			Enemy enemy = p_other.transform.parent.GetComponent<Enemy>();
			// If the targeted enemy leaves, _target is cleared and the next Update picks a new
			// random target.
			if (enemy == _targetEnemy) {
				_target = null;
			}
			_warningEnemy.Remove (enemy);
		}
	}
}
