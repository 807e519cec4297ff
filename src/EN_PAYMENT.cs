// Payment route passed to SdkManager.Buy as an int; SDK means the channel's own SDK (NewPayManager.GetSdkName).
public enum EN_PAYMENT
{
    SDK = 0,
    Alipay = 1,
    Wechat = 2,
    EXCEED = 3,
}
