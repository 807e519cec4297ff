/*
 * Fixed UI label strings for equipment stats, the max-level marker, and the upgrade and cost
 * captions.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class TextAll
{
    public static readonly string[] EQUIP_OTHER_NAME = new string[] { "暴 击 率：", "换弹加速：", "道具冷却：", "移动速度：", "道具加成：" };
    public static readonly string EQIP_MAX = "MAX";
    public static readonly string EQIP_LEVELUP = "装备升级";
    public static readonly string EQIP_LEVELUPCCONSUME = "消耗:";
}
