/// <summary>
/// One row of the plane table, looked up by id; Player reads shotSpeed from it.
/// </summary>
[System.Serializable]
public class PlayerConfig
{
	public int id;
	public string atk;
	public string atkPrice;
	public string shotPrice;
	public float shotSpeed;

}
