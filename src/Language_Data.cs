/// <summary>
/// One text row: its English and Korean strings.
/// </summary>
public class Language_Data
{
    public string eng;
    public string kor;
}
