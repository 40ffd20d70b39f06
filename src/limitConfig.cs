/// <summary>
/// Serializable row of six integer fields, with id first like the other config rows.
/// </summary>
[System.Serializable]
public class limitConfig
{
	public int id;
	public int drop_probability;
	public int arealv_highest;
	public int frequency_highest;
	public int strength_highest;
	public int firepower_highest;

}
