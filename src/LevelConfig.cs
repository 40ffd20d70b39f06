/// <summary>
/// Serializable row, keyed by id in LevelConfigManager, that mixes string and integer fields.
/// </summary>
[System.Serializable]
public class LevelConfig
{
	public int id;
	public string blood_low;
	public string blood_high;
	public string foeid;
	public int bossid;
	public string blood_total;
	public int Number;
	public int Probability;

}
