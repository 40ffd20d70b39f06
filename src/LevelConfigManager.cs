/*
 * Loads the LevelConfig rows through ConfigLoadManager into dict, keyed by id, so that
 * JudgeHasData and GetData can look them up; an unknown id yields null.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;

public class LevelConfigManager
{
	
	public Dictionary<int, LevelConfig> dict = new Dictionary<int, LevelConfig>();

	public void LoadData()
	{
		List<LevelConfig> configs = ConfigLoadManager.Load<LevelConfig>();

		for (int i = 0; i < configs.Count; i++)
		{
			// Add throws if an id repeats or LoadData is called again.
			dict.Add(configs[i].id, configs[i]);
		}
	}


	public bool JudgeHasData(int id)
	{
		return dict.ContainsKey(id);
	}

	public LevelConfig GetData(int id)
	{
		if(dict.ContainsKey(id))
		{
			return dict[id];
		}

		return null;
	}
}
