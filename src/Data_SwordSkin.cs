/// <summary>
/// One sword skin sheet row: the sizes of the evolution and rift skins.
/// </summary>
public class Data_SwordSkin
{
    public int evol_skin_size;
    public int rift_skin_size;
}
