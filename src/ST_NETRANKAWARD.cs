using System.Collections.Generic;

/// <summary>
/// The objects of one award that the ranking server granted.
/// </summary>
public struct ST_NETRANKAWARD
{
    public List<GameDefine.ObjectInfo> awards;
}
