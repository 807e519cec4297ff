/*
 * Holds one reward row: its day, reward object, picture and caption.
 */
using UnityEngine;

public class ValentineData
{
    public int ID;  //读取表格常量中的【情人节签到礼包id】
    public int RewardDay;   //读取表格常量中的【对应天数】
    public GameDefine.ObjectInfo RewardObj;
    public string PicName;
    public string RewardName;
}
