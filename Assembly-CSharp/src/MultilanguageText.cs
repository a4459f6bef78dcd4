/// <summary>
/// The texts of one scene in both languages, one entry of the texts data file.
/// </summary>
[System.Serializable]
public class MultilanguageText
{
    public string scene;
    public string[] english;
    public string[] spanish;

    /// <summary>
    /// 0 English, 1 Spanish, as MultilanguageManager.currentLen.
    /// </summary>
    public string[] get(int language)
    {
        return language == 1 ? spanish : english;
    }
}
