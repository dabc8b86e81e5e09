/// <summary>
/// Serializable record of one emoticon: its set ID, own ID, name and image.
/// </summary>
[System.Serializable]
public class EmoticonData
{
	public string emoticonSetID;
	public string emoticonID;
	public string emoticonName;
	public string emoticonImg;
}
