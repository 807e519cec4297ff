/// <summary>
/// What one gun level step costs: gold or diamonds, plus RequsetCount materials.
/// </summary>
public struct ST_GUNLEVEL
{
    public int Level;
    public int NeedGold;
    public int NeedDiamond;
    public int RequsetCount;
    public ST_MATERS[] RequsetMaters;
}
