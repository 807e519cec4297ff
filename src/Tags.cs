/*
 * Shared string constants for object tags and names such as the camera, player, police, weapon
 * types and hands. Each value is const and so is compiled into the code that uses it, which means
 * changing one requires rebuilding those callers.
 */
using UnityEngine;

public class Tags {
    public const string mainCamera = "Main Camera";
    public const string player = "Player";
    public const string police = "Police";
    public const string enemy = "Enemy";
    public const string joystick = "Joystick";
    public const string hpProgress = "HpProgress";
    public const string blindage = "Blindage";
    public const string shell = "Shell";
    public const string head = "Head";
    //身体
    public const string body = "Body";
    //武器类型1
    public const string weponType1 = "subMachineGun";
    //武器类型2
    public const string weponType2 = "sniperGun";
    //武器类型3
    public const string weponType3 = "shotGun";
    //武器类型4
    public const string weponType4 = "machineGun";
    //左手
    public const string weponLeft = "leftGun";
    //右手
    public const string weponRight = "rightGun";
    //载具上的相机
    public const string vehicleCamera = "VehicleCamera";
}
