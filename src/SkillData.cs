/// <summary>
/// The skill of one of the player's guns: which gun, which skill (wpnConfig skill_ID) and its level.
/// </summary>
public class SkillData
{
    public int UniqueID;
    public int WeaponID;
    public int SkillID;
    public int SkillLevel;
}
