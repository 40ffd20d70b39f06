/*
 * Loads the plane rows and keys them by id. GetData gives null for an id that is not there. A
 * duplicate id, or calling LoadData a second time, throws in Dictionary.Add.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;

public class PlayerConfigManager
{
	
	public Dictionary<int, PlayerConfig> dict = new Dictionary<int, PlayerConfig>();

	public void LoadData()
	{
		List<PlayerConfig> configs = ConfigLoadManager.Load<PlayerConfig>();

		for (int i = 0; i < configs.Count; i++)
		{
			dict.Add(configs[i].id, configs[i]);
		}
	}

	public PlayerConfig GetData(int id)
	{
		if(dict.ContainsKey(id))
		{
			return dict[id];
		}

		return null;
	}
}
