/// <summary>
/// The values of a weapon at a star and gun level (a wpn_star row, plus what wpn_up adds).
/// </summary>
public struct ST_WEAPON
{
    public int Star;
    /// <summary>Combat power.</summary>
    public int CE;
    public float Attack;
    public float Penetrate;
    public float MagazineSize;
    public float Crit;
    public float Recoil;
    public float Accuracy;
    public float FireRate;
    public float ReloadSpeed;
}
