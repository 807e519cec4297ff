// Level of a mode after which a system opens (ModeData.GetlevelIsUnlock).
public enum EN_SYSTEM_OPEN
{
    E_Honor = 1,
}
