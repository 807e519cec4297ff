// Condition type of an activity task (active_mission "active_mission_complete"); UDActMgr.ReadDefault also
// reads the plain numbers 5, 8, 11, 12, 17..22.
public enum EN_CDTYPE
{
    Act_Chapter = 1,
    UpgradeWeaponPart = 2,
    UpgradeEquip = 3,
    joinEndless = 4,
}
