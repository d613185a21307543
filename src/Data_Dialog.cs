/// <summary>
/// One line of an event dialog: who speaks and what, per language.
/// </summary>
public class Data_Dialog
{
    public string speaker;
    public string eng;
    public string kor;
}
