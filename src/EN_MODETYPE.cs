// Game modes. The numbers are the mode table IDs (SaveManager.ModeGroup keys), the golden_mode "no" column
// and the MODEMAINTAG label numbers: 1 adventure, 2 endless, 101..105 golden (bounty), 201/202 PVP.
public enum EN_MODETYPE
{
    E_Adventure = 1,
    E_Infinite = 2,
    E_Golden1 = 101,
    E_Golden2 = 102,
    E_Golden3 = 103,
    E_Golden4 = 104,
    E_Golden5 = 105,
    E_PvpAsyn = 201,
    E_PVP = 202,
}
