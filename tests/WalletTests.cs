/*
 * Checks that coin, diamond, food, material and hero saves survive a restart, and that stamina
 * refills from a saved Unix-time stamp. The Player.Set calls add their argument to the balance, so
 * the expected values are the boot values (1,000 coins, 50 diamonds, 30 food) plus those deltas.
 * LastRefillSecondsAgo back-dates the stamp, and the refill then counts whole 300-second intervals
 * since it, up to the maximum of 30.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 4-5: wallet and saves, stamina refill.
public class WalletTests : GameTest
{

    [Fact]
    public void WalletAndHeroProgressSurviveARestart()
    {
        BootToTitle();
        Player.SetCoin(250);
        Player.SetDiamond(-10);
        Player.SetFood(5);
        Player.MaterialProps.AddConsumablesData(60001, 3);
        CharacterInfos hero = GameAttribute.gameAttribute.allCharacters[0];
        hero.level = 4;
        hero.exp = 7;
        hero.SaveCharacterInfos();
        hero.SaveChangeDressData("model_xiaohong_2", 2, 30102);
        Pad_Buy bar = Pad<Pad_Buy>();
        bar.ShowGold();
        Assert.Equal("1,250", bar.Gold.text);

        RestartToTitle();
        // 1,000 + 250 coins, 50 − 10 diamonds, 30 + 5 food and 3 of material 60001.
        Assert.Equal((1250, 40, 35, 3), (Player.coin, Player.diamond, Player.food, Player.MaterialProps.GetItemCount(60001)));
        hero = GameAttribute.gameAttribute.allCharacters[0];
        Assert.Equal((4, 7, "model_xiaohong_2", 30102), (hero.level, hero.exp, hero.modelChangedName, hero.modelChangedDressID));
        Pad<Pad_Buy>().ShowGold();
        Assert.Equal("40", Pad<Pad_Buy>().Diamonds.text);
        NoExceptions();
    }

    /// <summary>
    /// Stores the current Unix time minus the given seconds as the time of the last refill.
    /// </summary>
    static void LastRefillSecondsAgo(long seconds) =>
        SaveData.SetString("PhyStrengthTime", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds).ToString());

    [Fact]
    public void StaminaRefillsOnePointPerIntervalUpToTheMaximum()
    {
        BootToTitle();
        Assert.True(Until(() => Player.physical_strength == 30));   // a new player starts full
        Player.SetPhysicalStrength(-10);
        LastRefillSecondsAgo(650);                                  // two intervals of 300 s and a part
        Run(1.1f);
        // 650 s is two whole 300 s intervals: 20 + 2 = 22.
        Assert.Equal(22, Player.physical_strength);
        Assert.Equal("4:10", Pad<Pad_Buy>().text.text);   // 300 - 650 % 300 seconds
        Run(1.1f);                                        // the 50 s into the next point are kept
        Assert.Contains(Pad<Pad_Buy>().text.text, new[] { "4:10", "4:09" });

        // Time that passed while the game was closed counts too.
        LastRefillSecondsAgo(900);
        RestartToTitle();
        // 900 s is three intervals: 22 + 3 = 25.
        Assert.True(Until(() => Player.physical_strength == 25));

        LastRefillSecondsAgo(100000);
        Run(2.1f);
        // 100,000 s would add far more points, but stamina stops at 30, and the countdown text is
        // hidden when stamina is full.
        Assert.Equal(30, Player.physical_strength);
        Assert.False(Pad<Pad_Buy>().text.gameObject.activeSelf);
        NoExceptions();
    }
}
