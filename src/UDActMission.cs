using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The tasks of an event activity: the task rows, each task's progress and state (EN_MisState),
/// and the chapter reached with the time it was reached.
/// </summary>
public class UDActMission
{
    public ST_ACTTASK[] m_tasks;
    public ObscuredInt[] m_taskCount;
    public ObscuredInt[] m_tasksStates;
    public int m_chapterIndex = 1;
    public DateTime m_chapterTime;
}
