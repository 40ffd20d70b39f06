/*
 * Loads the limit rows and keys them by id, and GetData gives null for an unknown id.
 * PlayerManager.RandomGetWuQi reads ids 0 to 9 as drop weights. A duplicate id throws in
 * Dictionary.Add.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;

public class limitConfigManager
{
	
	public Dictionary<int, limitConfig> dict = new Dictionary<int, limitConfig>();

	public void LoadData()
	{
		List<limitConfig> configs = ConfigLoadManager.Load<limitConfig>();

		for (int i = 0; i < configs.Count; i++)
		{
			dict.Add(configs[i].id, configs[i]);
		}
	}

	public limitConfig GetData(int id)
	{
		if(dict.ContainsKey(id))
		{
			return dict[id];
		}

		return null;
	}
}
