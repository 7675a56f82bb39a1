/*
 * Sends requests to the game server and the face-detection service as coroutines and passes each
 * reply to AnalysisMessage, which calls the When methods here. SendJson serializes a MsgBase to
 * JSON and posts it to the server under msgName. SendPost posts a prepared form to that message's
 * own url. The callbacks log results and write them into GameAttribute, Pad_Package and
 * GameManager. The version check waits for UIManager to exist before deciding whether to show the
 * update pad.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
/// <summary>
/// 网络连接中心
/// </summary>
public class NetManager : MonoBehaviour
{
    public string serverIP = "203.0.113.10";

    private static NetManager _instance;

    /// <summary>
    /// Holds the most recently awakened NetManager and is null until the first Awake, so the Ask
    /// methods and HttpTools need an awakened instance.
    /// </summary>
    public static NetManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public int versionId;
    /// <summary>
    /// 发送post和json
    /// </summary>
    /// <param name="m2s"></param>
    public void SendJsonMsg(MsgBase m2s)
    {
        StartCoroutine(SendJson(m2s));
    }

    IEnumerator SendJson(MsgBase m2s)
    {
        string jsonDataPost = LitJson.JsonMapper.ToJson(m2s);
       
        WWW w = new WWW("http://" + serverIP + ":6071/" + m2s.msgName, System.Text.Encoding.UTF8.GetBytes(jsonDataPost));
        // Checked once per frame, at the frame's end, until the request finishes.
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        JsonData jd = null;
        // On failure the error is logged and jd stays null, so the parsers for 1003, 1001 and 1004
        // return without calling back.
        if (w.error != null)
        {
            Debug.LogError(w.error+"    -msgid:"+m2s.msgId+" msgname:"+m2s.msgName);
        }
        else
        {
            jd = LitJson.JsonMapper.ToObject(w.text);

            // The package request's raw reply is also shown on the start pad before it is parsed.
            if (m2s.msgName == "regist")
            {
                Debug.Log(w.text);
                Pad_GameStart pgs = UIManager.Instance.GetPad("Pad_GameStart") as Pad_GameStart;

                pgs.ShowNetConnectInfo(w.text);
            }
        }
        AnalysisMessage.AnalysisMsg(m2s, jd);

    }

    /// <summary>
    /// 发送表单post
    /// </summary>
    /// <param name="wp"></param>
    public void SendPostMsg(WwwPost wp)
    {
        StartCoroutine(SendPost(wp));
    }

    IEnumerator SendPost(WwwPost wp)
    {
        WWW postData = new WWW(wp.url, wp.form);

        yield return postData;

        JsonData jd = null;
        if (postData.error != null)
        {
            Debug.Log(postData.error);
            // A failed form post becomes an object with resultCode -1 instead of null, so
            // AnalysisMsg8001 still runs and reports no face.
            jd = LitJson.JsonMapper.ToObject("{'resultCode':-1}");
        }
        else
        {
            jd = LitJson.JsonMapper.ToObject(postData.text);
        }
        AnalysisMessage.AnalysisMsg(wp, jd);

    }

    //当收到人脸检测返回的客户端解析类 m2c_faces_attributes 

    public void WhenGetFacesAttributes(m2c_faces_attributes mfa)
    {
        if (mfa == null)
        {
            Debug.Log("未识别的脸");
        }
    }


    public void WhenGetServerTime(m2c_server_time mst)
    {
        if(mst!=null)
        {
            Debug.Log("服务器时间："+mst.server_time);            
        }
    }

    public void WhenRetPackageIndex(m2c_package_index mst)
    {
        if (mst != null)
        {
            // The same index is stored both on the global game attributes and on the package pad.
            GameAttribute.gameAttribute.packageIndex = mst.package_index;
            Pad_Package pp = UIManager.Instance.GetPad("Pad_Package") as Pad_Package;

            pp.packageIndex = mst.package_index;
            Debug.Log("package_index："+mst.package_index);
        }


    }

    public void WhenRetCheckVersion(m2c_check_version mst)
    {
        if (mst != null)
        {
            Debug.Log("WhenRetCheckVersion   mst.version = " + mst.version + "   mst.isUpdate =  "+ mst.isUpdate);
            GameManager.Instance.newVersionNumb = mst.version;

            GameManager.Instance.isNeedUpdateVersion = mst.isUpdate;
            StartCoroutine(DelayOpenVersionUpdatePad());
        }
    }

    IEnumerator DelayOpenVersionUpdatePad()
    {
        // While UIManager does not exist, this coroutine waits 0.1 seconds, starts a new one and
        // ends, repeating until UIManager appears.
        if(UIManager.Instance ==null)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(DelayOpenVersionUpdatePad());
        }
        else
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            // The pad opens only when the server flags an update and its version is higher than
            // the app's. Server 1.3 against app "1.2" opens it; 1.2 against "1.2" does not.
            if (GameManager.Instance.isNeedUpdateVersion && GameManager.Instance.newVersionNumb > float.Parse(Application.version, System.Globalization.CultureInfo.InvariantCulture))
            {
                Pad_VersionUpdate pvu = UIManager.Instance.GetPad("Pad_VersionUpdate") as Pad_VersionUpdate;

                pvu.ShowPad(true);
            }
        }
    }

    public void AskServerTime()
    {
        m2s_gettime mgt = new m2s_gettime();
        mgt.msgId = 1003;
        mgt.msgName = "gettime";
        mgt.user_name = "1";

        Instance.SendJsonMsg(mgt);
    }

    public void AskPackageIndex(string province, int cid)
    {
        c2m_ask_package ca_p = new c2m_ask_package();

        ca_p.msgId = 1001;
        ca_p.msgName = "regist";
        ca_p.gid = 1;
        ca_p.cid = cid;

        // A null or empty province, or one not found in DataBase, sends divcode "0".
        if (province == null || province == string.Empty)
        {
            ca_p.divcode = "0";
        }
        else
        {
            ProvinceData pd = DataBase.Instance.GetProvinceDataByProvince(province);

            if (pd == null)
            {
                ca_p.divcode = "0";
            }
            else
            {
                
                ca_p.divcode = pd.provinceCode;
            }
        }
        
        Debug.Log("msg.divcode = " + ca_p.divcode + "  province = " + province+"    msg.cid = "+ca_p.cid);
        Instance.SendJsonMsg(ca_p);
    }

    public void AskCheckVersion()
    {
        c2m_ask_checkVersion m2m_av = new c2m_ask_checkVersion();

        m2m_av.msgId = 1004;
        m2m_av.msgName = "checkgamever";
        m2m_av.id = 1;

        Instance.SendJsonMsg(m2m_av);
    }
}
