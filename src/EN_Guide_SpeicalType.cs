// guide_manager "specialType" values the main UI checks (GuideSystem reads 13, 15, 16 as plain numbers).
public enum EN_Guide_SpeicalType
{
    E_MainButton_UIDisplay4 = 4,
    E_MainButton_InfiniteBtnClick = 5,
}
