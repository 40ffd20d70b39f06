//配置文件的类名必须和配置文件对应，id为第一个字段不可更改
[System.Serializable]
public class Config_Example
{
	/// <summary>
	/// This value becomes the key in Config_ExampleManager.dict, so each row needs its own id.
	/// </summary>
	public int id;
	public string name;
	public int level;

}
