// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAItem): sends
// nothing, and keeps each call as a line in TalkingDataGA.Calls so a run or test can read what was reported.
using System.Collections.Generic;

public static class TalkingDataGA
{
    /// <summary>Every call made to the SDK, in order, e.g. "OnStart appId channel", "TDGAMission.OnBegin name".</summary>
    public static readonly List<string> Calls = new List<string>();

    public static void OnStart(string appId, string channelId) => Calls.Add("OnStart " + appId + " " + channelId);
    public static string GetDeviceId() => "device";
}

public class TDGAAccount
{
    public string AccountId, AccountName;

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Calls.Add("TDGAAccount.SetAccount " + accountId);
        return new TDGAAccount { AccountId = accountId };
    }

    public void SetAccountName(string accountName)
    {
        TalkingDataGA.Calls.Add("TDGAAccount.SetAccountName " + accountName);
        AccountName = accountName;
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) => TalkingDataGA.Calls.Add("TDGAMission.OnBegin " + missionId);
    public static void OnCompleted(string missionId) => TalkingDataGA.Calls.Add("TDGAMission.OnCompleted " + missionId);
    public static void OnFailed(string missionId, string cause) => TalkingDataGA.Calls.Add("TDGAMission.OnFailed " + missionId + " " + cause);
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) =>
        TalkingDataGA.Calls.Add("TDGAItem.OnPurchase " + item + " " + itemNumber + " " + priceInVirtualCurrency);
}
