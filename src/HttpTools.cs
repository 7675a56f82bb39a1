/*
 * Packs raw image bytes and the requested attribute list into a multipart form and sends it
 * through NetManager.SendPostMsg. The reply comes back under msgId 8001 and AnalysisMsg8001 parses
 * it.
 */
using UnityEngine;

public class HttpTools
{
    public static string detectUrl = "https://api-cn.faceplusplus.com/facepp/v3/detect";

    //人脸检测
    public static void DoDetectFace(byte[] bytes)
    {
        WwwPost m2fpp = new WwwPost();

        m2fpp.msgId = 8001;
        m2fpp.url = detectUrl;
        m2fpp.form = new WWWForm();
        m2fpp.form.AddField("api_key", "YOUR_API_KEY");
        m2fpp.form.AddField("api_secret", "YOUR_API_SECRET");
        m2fpp.form.AddBinaryData("image_file", bytes);
        m2fpp.form.AddField("return_landmark", "0");
        m2fpp.form.AddField("return_attributes", "gender,age,smiling,glass,headpose,facequality,blur");
        NetManager.Instance.SendPostMsg(m2fpp);
    }

}
