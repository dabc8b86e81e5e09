/// <summary>
/// Serializable class with no fields, so it carries no data.
/// </summary>
[System.Serializable]
public class ContentData
{
}
