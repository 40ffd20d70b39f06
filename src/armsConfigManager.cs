/*
 * Builds dict from the armsConfig rows that ConfigLoadManager returns, keyed by id; GetData gives
 * null for ids it does not hold.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;

public class armsConfigManager
{
	
	public Dictionary<int, armsConfig> dict = new Dictionary<int, armsConfig>();

	public void LoadData()
	{
		List<armsConfig> configs = ConfigLoadManager.Load<armsConfig>();

		for (int i = 0; i < configs.Count; i++)
		{
			// Add throws on a duplicate id, so LoadData cannot be called twice.
			dict.Add(configs[i].id, configs[i]);
		}
	}


	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}

	public armsConfig GetData(int id)
	{
		if(dict.ContainsKey(id))
		{
			return dict[id];
		}

		return null;
	}
}
