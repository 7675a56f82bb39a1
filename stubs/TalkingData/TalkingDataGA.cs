// Stands in for the TalkingData analytics SDK: records each call and logs it, sends nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    public static readonly List<string> Records = new List<string>();

    internal static void Record(string call)
    {
        Records.Add(call);
        Debug.Log("[TalkingData] " + call);
    }

    public static void OnStart(string appId, string channelId) => Record("OnStart " + appId + " " + channelId);
    public static void OnEnd() => Record("OnEnd");
    /// <summary>
    /// Gives the host machine's name here; the TalkingData SDK gives a device identifier of its
    /// own.
    /// </summary>
    public static string GetDeviceId() => Environment.MachineName;

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
        => Record("OnEvent " + actionId + (parameters == null ? "" : " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value))));
}

public enum AccountType { ANONYMOUS }

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("SetAccount " + accountId);
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type) => TalkingDataGA.Record("SetAccountType " + type);
    public void SetLevel(int level) => TalkingDataGA.Record("SetLevel " + level);
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) => TalkingDataGA.Record("Mission.OnBegin " + missionId);
    public static void OnCompleted(string missionId) => TalkingDataGA.Record("Mission.OnCompleted " + missionId);
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
        => TalkingDataGA.Record($"ChargeRequest {orderId} {iapId} {currencyAmount} {currencyType} {virtualCurrencyAmount} {paymentType}");
    public static void OnChargeSuccess(string orderId) => TalkingDataGA.Record("ChargeSuccess " + orderId);
    public static void OnReward(double virtualCurrencyAmount, string reason) => TalkingDataGA.Record($"Reward {virtualCurrencyAmount} {reason}");
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) => TalkingDataGA.Record($"Item.OnPurchase {item} {itemNumber} {priceInVirtualCurrency}");
    public static void OnUse(string item, int itemNumber) => TalkingDataGA.Record($"Item.OnUse {item} {itemNumber}");
}
