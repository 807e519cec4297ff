/// <summary>
/// A good of the server store: its kind, shown name, tag and sale price (which replaces the table
/// price while the store holds it).
/// </summary>
public class HStoreData
{
    public BuyManager.EN_KindType KindID;
    public string KindName;
    public int GoodTag;
    public float SalePrice;
}
