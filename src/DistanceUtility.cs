using UnityEngine;

/// <summary>
/// 距离工具类
/// </summary>
public class DistanceUtility
{
    /// <summary>
    /// 两点的距离是否小于
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="dis"></param>
    /// <returns></returns>
    public static bool  DistanceIsLess(Vector3 from, Vector3 to, float dis)
    {
        // Compares squares to skip a square root: (0,0,0) to (3,4,0) gives 25 < 36 for dis 6.
        // Points exactly dis apart return false.
        return DistanceInSquare(from, to) < Mathf.Pow(dis,2);
    }
    /// <summary>
    /// 获得两点之间距离的平方
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <returns></returns>
    public static float DistanceInSquare(Vector3 from, Vector3 to)
    {
        float xPow = Mathf.Pow((to.x - from.x), 2);
        float yPow = Mathf.Pow((to.y - from.y), 2);
        float zPow = Mathf.Pow((to.z - from.z), 2);

        return xPow + yPow + zPow;
    }
}
