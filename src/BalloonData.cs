/*
 * Holds balloon spawn settings as min/max pairs for time gap, count and speed, plus gold, width,
 * height and length, all zero by default and kept in the anti-cheat obscured number types.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BalloonData
{
    public ObscuredFloat timeDelta_min = (ObscuredFloat)0;
    public ObscuredFloat timeDelta_max = (ObscuredFloat)0;
    public ObscuredInt num_min = (ObscuredInt)0;
    public ObscuredInt num_max = (ObscuredInt)0;
    public ObscuredFloat speed_min = (ObscuredFloat)0;
    public ObscuredFloat speed_max = (ObscuredFloat)0;
    public ObscuredInt gold = (ObscuredInt)0;
    public ObscuredInt width = (ObscuredInt)0;
    public ObscuredInt height = (ObscuredInt)0;
    public ObscuredInt length = (ObscuredInt)0;
}
