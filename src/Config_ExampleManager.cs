/*
 * Reads all Config_Example rows through ConfigLoadManager into dict, keyed by id, and answers
 * existence checks and lookups, giving null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;

public class Config_ExampleManager
{
	
	public Dictionary<int, Config_Example> dict = new Dictionary<int, Config_Example>();

	public void LoadData()
	{
		List<Config_Example> configs = ConfigLoadManager.Load<Config_Example>();

		for (int i = 0; i < configs.Count; i++)
		{
			// Add throws on a repeated id, so LoadData runs once per instance.
			dict.Add(configs[i].id, configs[i]);
		}
	}


	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}

	public Config_Example GetData(int id)
	{
		if(dict.ContainsKey(id))
		{
			return dict[id];
		}

		return null;
	}
}
