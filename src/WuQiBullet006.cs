/*
 * Damages every enemy inside its trigger once per second while enabled. It also sets each such
 * enemy's blackHole to this transform until the enemy leaves or dies, or this object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BigNumber;

public class WuQiBullet006 : MonoBehaviour {
	BigInteger _atk;
	List<Enemy> _enemys = new List<Enemy>();
	void OnEnable() {
		FuWuQiProperty wuqi = GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID];
		ConfigFuWuQi wuqiConfig = PlayerManager.Instance.GetConfigWuQi (wuqi.PROPERTY_TYPE, wuqi.PROPERTY_ATK_LV);
		// Damage is looked up once, on enable, from the config for the current weapon's type and
		// attack level.
		_atk = new BigInteger (wuqiConfig.atk);

		StartCoroutine(UpdateAI());
	}

	void OnDisable() {
		// Releases every held enemy before clearing, so none keeps pointing at this object.
		for (int i = _enemys.Count - 1; i >= 0; i--) {
			_enemys [i].blackHole = null;
		}
		_enemys.Clear ();
		StopAllCoroutines ();
	}

	IEnumerator UpdateAI() {

		while (true) {
			yield return new WaitForSeconds (1f);
			// Walks backwards so RemoveAt does not skip entries. Dead enemies are released instead
			// of hurt.
			for (int i = _enemys.Count - 1; i >= 0; i--) {
				if (_enemys [i].hp <= 0) {
					_enemys [i].blackHole = null;
					_enemys.RemoveAt (i);
				}else{
					_enemys [i].Hurt (_atk);
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D c) {
		if (c.name.Contains ("Enemy")) {
			Enemy enemy = c.transform.GetComponentInParent<Enemy>();
			if (enemy != null){
				enemy.blackHole = transform;
				_enemys.Add (enemy);
			}
		}
	}

	void OnTriggerExit2D(Collider2D c) {
		if (c.name.Contains ("Enemy")) {
			Enemy enemy = c.transform.GetComponentInParent<Enemy>();
			if (enemy != null){
				enemy.blackHole = null;
				_enemys.Remove (enemy);
			}
		}
	}
}
