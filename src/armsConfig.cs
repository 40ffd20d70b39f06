/// <summary>
/// Serializable row, keyed by id in armsConfigManager, holding ten numbered groups with suffixes 0
/// through 9, each made of four string fields: strength, strength_expend, firepower and
/// firepower_expend.
/// </summary>
[System.Serializable]
public class armsConfig
{
	public int id;
	/// <summary>
	/// Every group has the same layout, but the class gives no array or indexer, so code that picks
	/// a group by number has to map that number to the named fields itself.
	/// </summary>
	public string strength0;
	public string strength_expend0;
	public string firepower0;
	public string firepower_expend0;
	public string strength1;
	public string strength_expend1;
	public string firepower1;
	public string firepower_expend1;
	public string strength2;
	public string strength_expend2;
	public string firepower2;
	public string firepower_expend2;
	public string strength3;
	public string strength_expend3;
	public string firepower3;
	public string firepower_expend3;
	public string strength4;
	public string strength_expend4;
	public string firepower4;
	public string firepower_expend4;
	public string strength5;
	public string strength_expend5;
	public string firepower5;
	public string firepower_expend5;
	public string strength6;
	public string strength_expend6;
	public string firepower6;
	public string firepower_expend6;
	public string strength7;
	public string strength_expend7;
	public string firepower7;
	public string firepower_expend7;
	public string strength8;
	public string strength_expend8;
	public string firepower8;
	public string firepower_expend8;
	public string strength9;
	public string strength_expend9;
	public string firepower9;
	public string firepower_expend9;

}
