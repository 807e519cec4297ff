/*
 * Redirects Console.Out into a StringWriter while a fresh game buys an item with gold and then
 * buys a diamond pack answered as paid. It then checks the captured text for the purchase events,
 * the payer tag and the crash-reporting init line.
 */
using System;
using System.IO;
using Xunit;

// Analytics calls reach the DataEye stand-in, crash reporting the Bugly stand-in.
public class AnalyticsTests
{
    [Fact]
    public void PurchasesAreReportedAndTheFirstPaymentTagsThePayer()
    {
        StringWriter log = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(log);
        try
        {
            FreshGame.Start();
            // The expected useGold line carries 5000 and 1000, which add up to the 6000 gold given
            // here.
            FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 6000);
            BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_M4A1, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
            UnityEngine.AndroidJavaObject.AnswerPaidForTest(true);
            BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_SmallDiamond, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
            UnityEngine.Main.RunFrames(3);
        }
        finally
        {
            // Restoring the paid answer and the console in finally keeps a failed assertion from
            // leaving later tests paid or with their output captured.
            UnityEngine.AndroidJavaObject.AnswerPaidForTest(false);
            Console.SetOut(old);
        }

        string text = log.ToString();
        Assert.Contains("DataEye: DREvent.onEvent useGold 95|5000|1000", text);
        Assert.Contains("DataEye: DREvent.onEvent paySdk 004|0|1", text);
        Assert.Contains("DataEye: DRAccount.addTag 付费用户", text);
        Assert.Contains("Bugly: init", text);
    }
}
