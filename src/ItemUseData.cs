using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A usable item (grenade, rocket, medical kit, explosive barrel, buff...) as its item_use row
/// describes it. The damage of a use is a random value between the lower and upper damage, times
/// AddFactor (1, raised by the hero's item power).
/// </summary>
public class ItemUseData
{
    public string Item_ID = "-1";
    public string Item_name = string.Empty;
    public ObscuredInt Item_type = 0;
    public ObscuredFloat Item_range = 0f;
    public ObscuredFloat Item_damage_lower = 0f;
    public ObscuredFloat Item_damage_upper = 0f;
    public ObscuredFloat Item_HP = 0f;
    public ObscuredFloat Shot_time = 0f;
    public ObscuredFloat Shot_gap = 0f;
    public ObscuredFloat AddFactor = 1f;

    public void LoadDataById(string id)
    {
        Item_ID = id;
        CSVReader table = item_use.Instance();
        Item_name = table.getById(id, "item_name");
        Item_type = table.getIntById(id, "item_type");
        Item_range = table.getFloatById(id, "item_range");
        Item_damage_lower = table.getFloatById(id, "item_damage_lower");
        Item_damage_upper = table.getFloatById(id, "item_damage_upper");
        Item_HP = table.getFloatById(id, "item_HP");
        Shot_time = table.getFloatById(id, "shot_time");
        Shot_gap = table.getFloatById(id, "shot_gap");
    }
}
