/*
 * Defines the request messages and the parsed reply types. Requests derive from MsgBase: msgId
 * picks the reply parser, and msgName is the URL path that SendJson posts to. SendJson serializes
 * a request's public fields as the JSON body. Reply types are plain holders that AnalysisMessage
 * fills.
 */
using UnityEngine;

//任何类型的消息都必须继承该基类
public class MsgBase
{
    public int msgId;

    public string msgName;
}

//WWW的post请求
public class WwwPost:MsgBase
{
    public string url;

    /// <summary>
    /// SendPost posts this form to url instead of sending JSON.
    /// </summary>
    public WWWForm form;

    public System.Action ac;
}

public class c2m_ask_package:MsgBase
{

    public int gid;
    public int cid;
    /// <summary>
    /// Set to "0" when no province is given or the province is not found; otherwise it holds the
    /// province's code.
    /// </summary>
    public string divcode;
}

//版本检查请求
public class c2m_ask_checkVersion : MsgBase
{
    public int id;
}



//人脸++
//人脸检测客户端解析类
public class m2c_faces_attributes
{
    public string glass;
    public object headpose;
    public float smileThreshold;
    public float smileValue;
    public string gender;
    public int age;
    public object blur;
    public float facequalityThreshold;
    public float facequalityValue;
}
//获得服务器时间
public class m2s_gettime:MsgBase
{
    public string user_name;
}
public class m2c_server_time
{
    public string server_time;
}

//包编号
public class m2c_package_index
{
    public int package_index;
}

//版本更新
public class m2c_check_version
{
    public bool isUpdate;
    public float version;
}
