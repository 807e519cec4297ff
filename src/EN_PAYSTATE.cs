// Result of an SDK payment, sent with EventName.SDKPAYHANDLE by SdkManager.
public enum EN_PAYSTATE
{
    e_success,
    e_failed,
}
