/// <summary>
/// The hero's values at a level. LoadDataById takes the row id roleID * 1000 + level: the base
/// values come from the role's "hero" row, the level bonus from that "hero_up" row, and the
/// equipment bonus from the equipment the player wears. Totals are base + level + equipment;
/// the defence of head, body and limbs are factors of the total defence.
/// </summary>
public class HeroData
{
    public int hero_ID;
    public int hero_cur_level;
    public int hero_cur_EXP;
    public int hero_MaxEXP;

    public int hero_total_HP;
    public int hero_cur_HP;
    public float hero_total_def;
    public float hero_cur_def_head;
    public float hero_cur_def_body;
    public float hero_cur_def_limbs;
    public float hero_total_crit;
    public float hero_total_speed;
    public float hero_total_item_power;
    public float hero_total_item_cool;
    public float hero_total_wpn;
    public int hero_Equip_combat_add;

    public int hero_cur_weaponID;
    public int hero_cur_weaponStar;

    public void LoadDataById(string id)
    {
        int rowId;
        int.TryParse(id, out rowId);
        hero_ID = rowId / 1000;
        hero_cur_level = rowId % 1000;
        string roleId = hero_ID.ToString();

        CSVReader baseRow = hero.Instance();
        CSVReader levelRow = hero_up.Instance();
        hero_total_HP = baseRow.getIntById(roleId, "hero_HP") + levelRow.getIntById(id, "hero_HP_add");
        hero_total_def = baseRow.getFloatById(roleId, "hero_def") + levelRow.getFloatById(id, "hero_def_add");
        hero_total_crit = baseRow.getFloatById(roleId, "hero_crit");
        hero_total_speed = baseRow.getFloatById(roleId, "hero_speed");
        hero_total_item_power = baseRow.getFloatById(roleId, "hero_item_power");
        hero_total_item_cool = baseRow.getFloatById(roleId, "hero_item_cool");
        hero_total_wpn = baseRow.getFloatById(roleId, "hero_wpn");
        hero_cur_def_head = baseRow.getFloatById(roleId, "def_head");
        hero_cur_def_body = baseRow.getFloatById(roleId, "def_body");
        hero_cur_def_limbs = baseRow.getFloatById(roleId, "def_limbs");
        hero_MaxEXP = levelRow.getIntById(id, "hero_EXP");
        hero_Equip_combat_add = 0;

        EquipUIData[] equips = EquipDataManager.Instance.m_equipDatas;
        for (int i = 0; equips != null && i < equips.Length; i++)
        {
            if (equips[i] == null)
            {
                continue;
            }
            EquipUIData.ST_EQUIPINFO now = equips[i].m_nowData;
            hero_total_HP += now.m_hp;
            hero_total_def += now.m_defense;
            hero_total_crit += now.m_crit;
            hero_total_speed += now.m_heroSpeed;
            hero_total_item_power += now.m_itemPower;
            hero_total_item_cool += now.m_cool;
            hero_total_wpn += now.m_hero_wpn;
            hero_Equip_combat_add += now.m_power;
        }
        hero_cur_HP = hero_total_HP;
        hero_cur_EXP = (int)PlayerDataManager.GetInstance().P_playerData.m_curExp;
    }

    public int GetHeroMaxHP()
    {
        return hero_total_HP;
    }
}
