/*
 * Plain data holder: min/max pairs for timeDelta, num and speed, plus gold, width, height and
 * length. Every field is an ObscuredTypes value that starts at 0.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class  ParachuteData
{
    public ObscuredFloat timeDelta_min = 0;
    public ObscuredFloat timeDelta_max = 0;
    public ObscuredInt num_min = 0;
    public ObscuredInt num_max = 0;
    public ObscuredFloat speed_min = 0;
    public ObscuredFloat speed_max = 0;
    public ObscuredInt gold = 0;
    public ObscuredInt width = 0;
    public ObscuredInt height = 0;
    public ObscuredInt length = 0;
}
