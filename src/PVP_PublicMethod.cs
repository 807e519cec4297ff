using UnityEngine;

/// <summary>
/// PVP helpers: the division a ladder score falls in (PVP_points rows: a division begins at its
/// total_point), the division's pictures, the drop of a win, and the player's fighting power.
/// </summary>
public class PVP_PublicMethod
{
    /// <summary>
    /// The division of a score, -1 when the score is below every division.
    /// </summary>
    public static int GetDivision(int score)
    {
        CSVReader table = PVP_points.Instance();
        int division = -1;
        int bestPoint = int.MinValue;
        for (int i = 0; i < table.num(); i++)
        {
            int point = table.getInt(i, "total_point");
            if (score >= point && point >= bestPoint)
            {
                bestPoint = point;
                division = table.getInt(i, "ID");
            }
        }
        return division;
    }

    public static Sprite GetDivisionLogo(int division)
    {
        return IconManager.Instance.GetSpriteByImgName("Division/logo_" + division);
    }

    public static Sprite GetDivisionType(int division)
    {
        return IconManager.Instance.GetSpriteByImgName("Division/type_" + division);
    }

    public static Sprite GetDivisionTLv(int division)
    {
        return IconManager.Instance.GetSpriteByImgName("Division/level_" + division);
    }

    /// <summary>
    /// The drop id of a win at this score (its division's drop_ID).
    /// </summary>
    public static int GetPvpDrop(int score)
    {
        int division = Mathf.Max(GetDivision(score), 1);
        return PVP_points.Instance().getIntById(division.ToString(), "drop_ID");
    }

    public static int GetFightCapital()
    {
        return PlayerDataManager.GetInstance().AllPower();
    }
}
