/*
 * Loads every Config_Example2 row through ConfigLoadManager into dict, keyed by id; GetData
 * returns null for an id that is not present.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;

public class Config_Example2Manager
{
	
	public Dictionary<int, Config_Example2> dict = new Dictionary<int, Config_Example2>();

	public void LoadData()
	{
		List<Config_Example2> configs = ConfigLoadManager.Load<Config_Example2>();

		for (int i = 0; i < configs.Count; i++)
		{
			// Add throws on an id it already holds, so duplicate rows or a second LoadData call
			// fail.
			dict.Add(configs[i].id, configs[i]);
		}
	}


	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}

	public Config_Example2 GetData(int id)
	{
		if(dict.ContainsKey(id))
		{
			return dict[id];
		}

		return null;
	}
}
