/*
 * Runs a turret weapon with rotating parts (wuqis) and eight shot controllers. Enemies that enter
 * warningRange are collected into _warningEnemy. UpdateAI cycles through four steps: reset the
 * parts, wait a level-based cooldown, raise the animator bool, then fire all eight controllers.
 * While the bool is up, Update aims every part at the nearest live enemy, or eases the parts back
 * to a rest pose. That rest pose is captured when the intro clip's end event first disables the
 * animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BigNumber;

public class WuQi003 : WuQi {
	float _atkCD;
	public Animator m_animator;
	public Transform[] wuqis;
	/// <summary>
	/// Rest rotations of wuqis, filled once by AnimatorDisable. Until then the field is null, and
	/// Update does not ease the parts back.
	/// </summary>
	Vector3[] wuqisEuler;
	public UbhShotCtrl shotCtrl01;
	public UbhShotCtrl shotCtrl02;
	public UbhShotCtrl shotCtrl03;
	public UbhShotCtrl shotCtrl04;
    public UbhShotCtrl shotCtrl05;
    public UbhShotCtrl shotCtrl06;
    public UbhShotCtrl shotCtrl07;
    public UbhShotCtrl shotCtrl08;

	public GameObject warningRange;
	Transform _target;
	Enemy _targetEnemy;
	string NAME_ANIMATOR_ACTIVE = "m_active";

	/// <summary>
	/// Enemies inside warningRange. An entry is added on enter and removed on exit, or removed in
	/// Update once its hp reaches zero.
	/// </summary>
	List<Enemy> _warningEnemy = new List<Enemy> ();

	void Start () {
		Trigger2DEventListener.Get (warningRange).mTriggerEnter += WarningTriggerEnter;
		Trigger2DEventListener.Get (warningRange).mTriggerExit += WarningTriggerExit;

		// Adds an event at the very end of the clip named wuqi003_xiaofeiji, so
		// OnAnimationComplete runs when that clip finishes. Only the first matching clip gets the
		// event.
		AnimationClip[] clips = m_animator.runtimeAnimatorController.animationClips;
		for (int i = 0; i < clips.Length; i++) {
			if (clips [i].name == "wuqi003_xiaofeiji") {
				AnimationEvent evt = new AnimationEvent();
				evt.time = clips[i].length;
				evt.functionName = "OnAnimationComplete";
				clips[i].AddEvent(evt);
				break;
			}
		}
	}

	void OnAnimationComplete() {
		Invoke ("AnimatorDisable", 0.1f);
	}

	void AnimatorDisable(){
		if (wuqisEuler == null) {
			wuqisEuler = new Vector3[wuqis.Length];
			for (int i = 0; i < wuqisEuler.Length; i++) {
				wuqisEuler [i] = wuqis [i].eulerAngles;
			}
		}
		m_animator.enabled = false;
	}

	void  OnEnable() {
	}

	public override void WuQiActive(bool p_active) {
		int powLv = GameDataManager.Instance.gameData.FUWUQI_POOL [GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
		float shotDelay = 0.1f;
		// Tiers: 32 and up gives a 2 s cooldown and a 0.3 s after-delay. Then 24–31 gives 2.5/0.5,
		// 16–23 gives 3/0.7, 8–15 gives 4/0.9, and below 8 gives 5/1.1.
		if (powLv >= 32) {
			_atkCD = 2f;
			shotDelay = 0.3f;
		} else if (powLv >= 24) {
			_atkCD = 2.5f;
			shotDelay = 0.5f;
		}else if (powLv >= 16) {
			_atkCD = 3f;
			shotDelay = 0.7f;
		}else if (powLv >= 8) {
			_atkCD = 4f;
			shotDelay = 0.9f;
		}else{
			_atkCD = 5f;
			shotDelay = 1.1f;
		}

		shotCtrl01.m_shotList [0].m_afterDelay = shotDelay;
		shotCtrl02.m_shotList [0].m_afterDelay = shotDelay;
		shotCtrl03.m_shotList [0].m_afterDelay = shotDelay;
		shotCtrl04.m_shotList [0].m_afterDelay = shotDelay;
        shotCtrl05.m_shotList[0].m_afterDelay = shotDelay;
        shotCtrl06.m_shotList[0].m_afterDelay = shotDelay;
        shotCtrl07.m_shotList[0].m_afterDelay = shotDelay;
        shotCtrl08.m_shotList[0].m_afterDelay = shotDelay;

        activeState = p_active;
		if (p_active) {
			StartCoroutine (UpdateAI ());
		} else {
			StopCoroutine ("UpdateAI");
			StopAllCoroutines ();

			// Deactivation empties the enemy list and halts firing. It also drops the animator
			// bool so Update stops aiming, and zeroes each part's rotation.
			_warningEnemy.Clear ();
			shotCtrl01.StopShotRoutine ();
			shotCtrl02.StopShotRoutine ();
			shotCtrl03.StopShotRoutine ();
			shotCtrl04.StopShotRoutine ();
            shotCtrl05.StopShotRoutine();
            shotCtrl06.StopShotRoutine();
            shotCtrl07.StopShotRoutine();
            shotCtrl08.StopShotRoutine();

			m_animator.SetBool(NAME_ANIMATOR_ACTIVE, false);

			for (int i = 0; i < wuqis.Length; i++) {
				wuqis [i].eulerAngles = Vector3.zero;
			}
		}
	}

	IEnumerator UpdateAI() {
		// One cycle lasts _atkCD + 11 s, which is 13 s at level 32. Each step checks activeState
		// again after its wait.
		while (activeState) {
			if (activeState) {
				// Clearing the target makes Update pick the nearest enemy afresh once the bool
				// goes up again.
				_target = null;
				for (int i = 0; i < wuqis.Length; i++) {
					wuqis [i].eulerAngles = Vector3.zero;
				}
				m_animator.enabled = true;
				m_animator.SetBool(NAME_ANIMATOR_ACTIVE, false);

				shotCtrl01.StopShotRoutine ();
				shotCtrl02.StopShotRoutine ();
				shotCtrl03.StopShotRoutine ();
				shotCtrl04.StopShotRoutine ();
                shotCtrl05.StopShotRoutine();
                shotCtrl06.StopShotRoutine();
                shotCtrl07.StopShotRoutine();
                shotCtrl08.StopShotRoutine();
            }
			yield return new WaitForSeconds (_atkCD);
			if (activeState) {
				m_animator.SetBool(NAME_ANIMATOR_ACTIVE, true);
			}
			yield return new WaitForSeconds (1f);
			if (activeState) {
				shotCtrl01.StartShotRoutine ();
				shotCtrl02.StartShotRoutine ();
				shotCtrl03.StartShotRoutine ();
				shotCtrl04.StartShotRoutine ();
                shotCtrl05.StartShotRoutine();
                shotCtrl06.StartShotRoutine();
                shotCtrl07.StartShotRoutine();
                shotCtrl08.StartShotRoutine();
            }
			yield return new WaitForSeconds (10f);
		}
	}

	/// <summary>
	/// Returns the z rotation that points wuqiTrans's local up toward targetPos. Atan2 gives the
	/// angle from +x, and subtracting 90 maps straight up to 0. For example, a target directly to
	/// the right of a part at z 0 gives -90.
	/// </summary>
	public Vector3 LookTargetAngle(Transform wuqiTrans, Vector3 targetPos) {
		float dx = targetPos.x - wuqiTrans.position.x;
		float dy = targetPos.y - wuqiTrans.position.y;
		float targetAngle = Mathf.Atan2 (dy, dx) * 180 / Mathf.PI;
		targetAngle -= 90f;
		float wuqiAngle = wuqiTrans.eulerAngles.z;
		float rotateAngle = targetAngle - wuqiAngle;
		if (rotateAngle > 180) {
			rotateAngle -= 360;
		}
		return new Vector3 (0, 0, wuqiTrans.eulerAngles.z + rotateAngle);
	}

	void Update() {
		base.Update ();

		// Aiming runs only while the animator bool is up. That is from the end of the cooldown
		// until the next cycle resets it.
		if (m_animator.GetBool (NAME_ANIMATOR_ACTIVE)) {
			if (_target != null) {
				// A dead or deactivated target is dropped, and a new one is searched for on the
				// following frame.
				if (_targetEnemy.hp <= 0 || _targetEnemy.gameObject.activeSelf == false) {
					_target = null;
					return;
				} else {
					for (int i = 0; i < wuqis.Length; i++) {
						iTween.RotateUpdate (wuqis [i].gameObject, LookTargetAngle (wuqis [i], _target.position), 0.2f);
					}
				}
			} else {

				float shortestDis = 100f;
				// Walks backwards so RemoveAt does not skip entries. Picks the closest live enemy
				// that is under 100 units from this weapon.
				for (int i = _warningEnemy.Count - 1; i >= 0; i--) {
					if (_warningEnemy [i].hp <= 0) {
						_warningEnemy.RemoveAt (i);
					}else if (Vector3.Distance (transform.position, _warningEnemy [i].transform.position) < shortestDis) {
						shortestDis = Vector3.Distance (transform.position, _warningEnemy [i].transform.position);
						_target = _warningEnemy [i].transform;
						_targetEnemy = _warningEnemy [i];
					}
				}

				if (_target == null && wuqisEuler != null) {
					for (int i = 0; i < wuqis.Length; i++) {
						iTween.RotateUpdate (wuqis [i].gameObject, wuqisEuler [i], 0.2f);
					}
				}
			}
		}
	}

	void WarningTriggerEnter(Collider2D p_other){
		// Only colliders whose name contains "Enemy" count, and the Enemy component is taken from
		// the collider's parent.
		if (p_other.name.Contains ("Enemy")) {
			_warningEnemy.Add (p_other.transform.parent.GetComponent<Enemy> ());
		}
	}

	void WarningTriggerExit(Collider2D p_other){
		if (p_other.name.Contains ("Enemy")) {
			Enemy enemy = p_other.transform.parent.GetComponent<Enemy> ();
			// If the targeted enemy leaves the range, the target is cleared so Update selects
			// again.
			if (enemy == _targetEnemy) {
				_target = null;
			}
			_warningEnemy.Remove (enemy);
		}
	}
}
