/// <summary>
/// The result of a PVP battle shown on the success board: honor, score and experience gained,
/// and the rating 1 (S) to 5 (D).
/// </summary>
public class PvpBoardData
{
    public int Honor;
    public int Score;
    public int Exp;
    public int Rating;
}
