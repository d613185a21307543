/// <summary>One pack entry of the rift and rp shops (ShopManager.data_rift_pack / data_rp_pack).</summary>
[System.Serializable]
public class Shop_Items
{
}
