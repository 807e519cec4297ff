/*
 * Level progress states, plus one shared static value of that enum.
 */
using UnityEngine;


[System.Serializable]
public class LevelData
{
    public static LevelStatus levelStatus;
    public enum LevelStatus
    {
        UnfinishLevel = 0,//还未解锁的关卡
        CurrentLevel = 1, //当前关卡
        FinishLevel = 2, //已完成的关卡
    }
}
