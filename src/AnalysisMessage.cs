/*
 * Routes each reply to a parser by the request's msgId and passes the parsed result to the
 * matching NetManager callback. Id 1003 carries the server time, 1001 the package index, 1004 the
 * version check and 8001 the face attributes. Other ids are ignored. SendJson passes a null
 * JsonData after a failed request, and then 1003, 1001 and 1004 return without any callback.
 */
using UnityEngine;
using LitJson;
//解析返回信息
public static class AnalysisMessage
{
    public static void AnalysisMsg(MsgBase ms,JsonData jd)
    {
        switch (ms.msgId)
        {
            case 1003:
                AnalysisMsg1003(jd, ms);
                break;
            case 8001:
                AnalysisMsg8001(jd);
                break;
            case 1001:
                AnalysisMsg1001(jd, ms);
                break;
            case 1004:
                AnalysisMsg1004(jd, ms);
                break;
        }
    }

    public static void AnalysisMsg8001(JsonData jd)
    {
        m2c_faces_attributes mfa = null ;

        // Only the first face's attributes are read. When the reply has no faces array or it is
        // empty, mfa stays null and the callback still runs with null. This includes the
        // resultCode -1 object that SendPost builds after an error.
        if (jd != null && jd.ContainsKey("faces")&&jd["faces"].Count>0)
        {
            mfa = new m2c_faces_attributes();
            mfa.glass = jd["faces"][0]["attributes"]["glass"]["value"].ToString();
            mfa.headpose = jd["faces"][0]["attributes"]["headpose"];
            mfa.smileThreshold = float.Parse(jd["faces"][0]["attributes"]["smile"]["threshold"].ToString());
            mfa.smileValue = float.Parse(jd["faces"][0]["attributes"]["smile"]["value"].ToString());
            mfa.gender = jd["faces"][0]["attributes"]["gender"]["value"].ToString();
            mfa.age = int.Parse(jd["faces"][0]["attributes"]["age"]["value"].ToString());
            mfa.blur = jd["faces"][0]["attributes"]["blur"];
            mfa.facequalityThreshold = float.Parse(jd["faces"][0]["attributes"]["facequality"]["threshold"].ToString());
            mfa.facequalityValue = float.Parse(jd["faces"][0]["attributes"]["facequality"]["value"].ToString());

        }

        NetManager.Instance.WhenGetFacesAttributes(mfa);
        
    }

    public static void AnalysisMsg1003(JsonData jd,MsgBase ms)
    {
        if (jd == null) return;

        m2c_server_time mgt = new m2c_server_time();

        mgt.server_time = jd["server_time"].ToString();

        NetManager.Instance.WhenGetServerTime(mgt);
    }

    public static void AnalysisMsg1001(JsonData jd,MsgBase ms)
    {
        if (jd == null) return;

        m2c_package_index m2c_pi = new m2c_package_index();

        // On success, resultDesc holds the index as a number string, and Convert.ToInt32 rounds
        // the parsed float to the nearest int, so "2.0" gives 2. A resultCode of -1 falls back to
        // index 3.
        if (int.Parse(jd["resultCode"].ToString()) != -1)
        {
            float index = float.Parse(jd["resultDesc"].ToString(), System.Globalization.CultureInfo.InvariantCulture);

            m2c_pi.package_index = System.Convert.ToInt32(index);
        }
        else
        {
            m2c_pi.package_index = 3;
            Debug.Log("resultCode = " + jd["resultCode"].ToString());
        }
        
     
        NetManager.Instance.WhenRetPackageIndex(m2c_pi);       
    }

    public static void AnalysisMsg1004(JsonData jd, MsgBase ms)
    {
        if (jd == null) return;

        m2c_check_version m2c_cv = new m2c_check_version();

        string resultDesc = jd["resultDesc"].ToString();

        // resultDesc has the form version@flag: "1.3@1" gives version 1.3 and isUpdate true, and
        // any flag other than "1" gives false.
        string[] parts = resultDesc.Split('@');

        m2c_cv.version = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
        m2c_cv.isUpdate = parts[1] =="1" ? true:false;

        NetManager.Instance.WhenRetCheckVersion(m2c_cv);
    }
}
