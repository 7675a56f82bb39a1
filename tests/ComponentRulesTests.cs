using UnityEngine;
using Xunit;

// Rules in the run components and the SDK hand-over that would break silently.
public class ComponentRulesTests : GameTest
{
    [Fact]
    public void UnpaidChannelPaymentReachesIpaManagersFailurePath()
    {
        PayResult result = PayResult.kPaySuccess;
        IpaManager.Instance.Callback = (r, type) => result = r;
        SDKManager sdk = new GameObject("SDK").AddComponent<SDKManager>();

        sdk.StartChannelPay(new ShopData { IAP_IndexID = "pack1", Actual_numb = 6 });

        Assert.Equal(PayResult.kPayFail, result);
        Assert.Null(IpaManager.Instance.Callback);
    }

    [Fact]
    public void DropRollPicksTheRowWhoseIntervalHoldsIt()
    {
        DropData coin = new DropData { drop_min = 0, drop_max = 3000 };
        DropData item = new DropData { drop_min = 3000, drop_max = 5000 };
        DropData[] rows = { coin, item };

        Assert.Same(coin, DropManager.PickDrop(rows, 2999));
        Assert.Same(item, DropManager.PickDrop(rows, 3000));
        Assert.Null(DropManager.PickDrop(rows, 5000));
    }
}
