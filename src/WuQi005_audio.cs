using UnityEngine;

public class WuQi005_audio : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	void OnDisable() {
		AudioManager.Instance.Play ("Sound_Novafire1");
		AudioManager.Instance.Play ("Sound_Novafire1");
		AudioManager.Instance.Play ("Sound_Novafire1");
		EffectManager.Instance.Play ("WuQi005Bomb", transform.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0f, 0.4f), 0));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
