/// <summary>
/// What one drone level step costs and how likely it succeeds.
/// </summary>
public struct ST_DroneLevel
{
    public int Level;
    public int NeedGold;
    public int NeedDiamond;
    public float Success;
    public string CostID;
    public int RequsetCount;
    public ST_MATERS[] RequsetMaters;
}
