namespace bj
{
    /// <summary>
    /// Activity kinds sent as active_type; the collection activity is 1, as PhoneBoard sends it.
    /// </summary>
    public enum EnmActiveType
    {
        EnmActiveCollect = 1,
    }
}
