/// <summary>
/// Serializable row, keyed by id in GoldConfigManager, with integer and string fields.
/// </summary>
[System.Serializable]
public class GoldConfig
{
	public int id;
	public int glod_value;
	public string value_expend;
	public int glod_gain;
	public string gain_expend;

}
