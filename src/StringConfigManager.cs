/*
 * Loads the text rows and keys them by id. GetData gives null for an id that is not there. A
 * duplicate id, or calling LoadData a second time, throws in Dictionary.Add.
 */
using System.Collections.Generic;
using UnityEngine;
using WelneLor;

public class StringConfigManager
{
	
	public Dictionary<int, StringConfig> dict = new Dictionary<int, StringConfig>();

	public void LoadData()
	{
		List<StringConfig> configs = ConfigLoadManager.Load<StringConfig>();

		for (int i = 0; i < configs.Count; i++)
		{
			dict.Add(configs[i].id, configs[i]);
		}
	}

	public StringConfig GetData(int id)
	{
		if(dict.ContainsKey(id))
		{
			return dict[id];
		}

		return null;
	}
}
