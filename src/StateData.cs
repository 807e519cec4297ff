using System.Collections.Generic;

/// <summary>
/// The action transition rules of the "StateTranslate" table, as parallel lists (one rule per
/// row): when event m_EventList[i] arrives while action m_ActionList[i] runs, condition
/// m_ConditionIDList[i] decides what happens to it, and action m_EndActionList[i] starts.
/// </summary>
public class StateData
{
    private static StateData m_instance;

    public List<int> m_EventList = new List<int>();
    public List<int> m_ActionList = new List<int>();
    public List<GameDefine.ConditiopnID> m_ConditionIDList = new List<GameDefine.ConditiopnID>();
    public List<GameDefine.RoleActionType> m_EndActionList = new List<GameDefine.RoleActionType>();

    public static StateData GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new StateData();
            m_instance.Load();
        }
        return m_instance;
    }

    private void Load()
    {
        CSVReader table = ConfigManager.GetCsvData("StateTranslate");
        int count = table != null ? table.num() : 0;
        for (int i = 0; i < count; i++)
        {
            m_EventList.Add(table.getInt(i, "EventID"));
            m_ActionList.Add(table.getInt(i, "ActionID"));
            m_ConditionIDList.Add((GameDefine.ConditiopnID)table.getInt(i, "ConditionID"));
            m_EndActionList.Add((GameDefine.RoleActionType)table.getInt(i, "EndActionID"));
        }
    }
}
