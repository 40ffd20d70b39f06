/*
 * Fills dict with the GoldConfig rows from ConfigLoadManager, keyed by id; GetData returns null
 * when the id is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;

public class GoldConfigManager
{
	
	public Dictionary<int, GoldConfig> dict = new Dictionary<int, GoldConfig>();

	public void LoadData()
	{
		List<GoldConfig> configs = ConfigLoadManager.Load<GoldConfig>();

		for (int i = 0; i < configs.Count; i++)
		{
			// A repeated id makes Add throw, which stops the load partway through.
			dict.Add(configs[i].id, configs[i]);
		}
	}


	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}

	public GoldConfig GetData(int id)
	{
		if(dict.ContainsKey(id))
		{
			return dict[id];
		}

		return null;
	}
}
