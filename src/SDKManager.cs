/*
 * The platform SDKs behind one component (GameAttribute adds it): channel id and billing,
 * restore, share, the SIM province, quitting and the new-version download. A billing answer goes
 * to IpaManager's success or failure path with the callback and index it kept for the payment.
 */
using System;
using System.Linq;
using UnityEngine;
using Platform.Android;

public class SDKManager : MonoBehaviour
{
    public static SDKManager Instance = null;

    // The channel billing in use (the stand-in answers unpaid).
    public static ChannelBilling billing = new ChannelBilling();

    void Awake()
    {
        Instance = this;
    }

    public string GetChannelId()
    {
        return billing.ChannelId;
    }

    public void StartChannelPay(ShopData sd)
    {
        billing.Pay(sd.IAP_IndexID, sd.Actual_numb, IpaManager.Instance.GetOrderId(), paid =>
        {
            if (paid)
                IpaManager.Instance.paySuccess(IpaManager.Instance.payIndex, IpaManager.Instance.Callback);
            else
                IpaManager.Instance.payFail(IpaManager.Instance.Callback);
        });
    }

    // Gives again every shop row whose product the channel restores.
    public void Restore()
    {
        billing.Restore(ids =>
        {
            foreach (ShopData sd in DataBase.Instance.ShopDatas.Where(s => ids.Contains(s.IAP_IndexID)))
                IpaManager.Instance.paySuccess(sd.commodity_IndexID, null);
        });
    }

    public void GetPhoneNum(Action<string> GetSIMProvince)
    {
        PhoneSdk.GetProvince(GetSIMProvince);
    }

    public void StartShareWechat(UMPlatform platform, string text, string imagePath, Action<string, string> callback)
    {
        ShareSdk.Share(platform, text, imagePath, callback);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    // Progress goes to the update pad; the finished package is handed to the installer.
    public void DownLoadNewApk()
    {
        Pad_VersionUpdate pad = UIManager.Instance.GetPad("Pad_VersionUpdate") as Pad_VersionUpdate;
        ApkDownloader.Start(Application.persistentDataPath + "/update.apk", (total, received) =>
        {
            pad.SetTotalSize(total.ToString());
            pad.SendMessage("UpdatingState", received.ToString());
        }, path => AndroidFunction.InstallAPK(path));
    }
}
