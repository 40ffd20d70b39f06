/// <summary>
/// One table row of attack and shot-speed values with their prices, each as a string.
/// </summary>
[System.Serializable]
public class ConfigFuWuQi
{
	public string atk;
	public string price_atk;
	public string shotSpeed;
	public string price_shotSpeed;

}
