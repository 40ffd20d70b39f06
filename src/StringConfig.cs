/// <summary>
/// One row of the text table: an id with its Chinese and English text.
/// </summary>
[System.Serializable]
public class StringConfig
{
	public int id;
	public string chinese;
	public string english;

}
