using UnityEngine;
using Xunit;

// Rules in the run components that would break silently.
public class ComponentRulesTests : GameTest
{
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
