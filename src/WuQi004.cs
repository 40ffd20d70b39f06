/*
 * Fires two laser objects together on a timer. The timer's period and the laser width both depend
 * on the current weapon's strength level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BigNumber;

public class WuQi004 : WuQi {
	public GameObject jiGuang;
	public GameObject jiGuang1;

	float _size = 1f;
	float shotCD = 2.5f;
	void OnEnable() {
		// Both lasers start hidden at zero scale each time the object is enabled.
		jiGuang.transform.localScale = Vector3.zero;
		jiGuang1.transform.localScale = Vector3.zero;
	}

	public override void WuQiActive(bool p_active) {
		int powLv = GameDataManager.Instance.gameData.FUWUQI_POOL [GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_STRENGTH_LV;
		_size = 1;
		// Tiers: 32 and up fires every 2.5 s at width 1. Then 3 s/0.8, 3.5 s/0.6 and 4 s/0.4, and
		// 5 s/0.2 below 8.
		if (powLv >= 32) {
			shotCD = 2.5f;
			_size = 1f;
		} else if (powLv >= 24) {
			shotCD = 3f;
			_size = 0.8f;
		}else if (powLv >= 16) {
			shotCD = 3.5f;
			_size = 0.6f;
		}else if (powLv >= 8) {
			shotCD = 4f;
			_size = 0.4f;
		}else{
			shotCD = 5f;
			_size = 0.2f;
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
			yield return new WaitForSeconds (shotCD);
			// Each shot snaps the x scale to _size, then tweens it to 0 over 0.4 s. That is
			// shorter than any cooldown, so one shot's tween ends before the next begins.
			jiGuang.transform.localScale = new Vector3 (_size, 1f, 1f);
			AudioManager.Instance.Play ("Sound_laser");
			iTween.ScaleTo (jiGuang, iTween.Hash (
				"time", 0.4f,
				"scale", new Vector3 (0, 1f, 1f),
				"easetype", iTween.EaseType.easeInBack
			));
			jiGuang1.transform.localScale = new Vector3 (_size, 1f, 1f);
			iTween.ScaleTo (jiGuang1, iTween.Hash (
				"time", 0.4f,
				"scale", new Vector3 (0, 1f, 1f),
				"easetype", iTween.EaseType.easeInBack
			));
		}
	}
}
