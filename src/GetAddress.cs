/*
 * Finds a province to choose the content package. The SDK callback is asked first, and a non-empty
 * answer goes straight to NetManager.AskPackageIndex with cid 2. If the answer is empty, an IP
 * location request is sent and the province is read from content.address_detail in its JSON reply.
 * ResponseBody, Content, Address_Detail and Point mirror the shape of that reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetAddress : MonoBehaviour {

    public string url = "http://api.map.baidu.com/location/ip?ak=YOUR_BAIDU_AK&coor=bd09ll";

    int cid = 2;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// The answer arrives through the GetSIMProvince callback, not as a return value.
    /// </summary>
    public void GetProvince() {
        SDKManager.Instance.GetPhoneNum(GetSIMProvince);
    }

    void GetSIMProvince(string prv) {
        if (!string.IsNullOrEmpty(prv))
        {
            NetManager.Instance.AskPackageIndex(prv, cid);
        }
        else
        {
            StartCoroutine(Request());
        }
    }

    IEnumerator Request()
    {

        WWW www = new WWW(url);
        yield return www;
        // On a network error nothing is sent to NetManager, so no package index is requested.
        if (string.IsNullOrEmpty(www.error))
        {

            Debug.Log(www.text);
            LitJson.JsonData jsObj = LitJson.JsonMapper.ToObject(www.text);
            Address_Detail detail = new Address_Detail(jsObj["content"]["address_detail"]);
            NetManager.Instance.AskPackageIndex(detail.province, cid);
            Debug.Log(detail.province);
        }
    }
}

public class ResponseBody
{
    public string address;
    public Content content;
    public int status;
}

public class Content
{
    public string address;
    public Address_Detail address_detail;
    public Point point;
}

public class Address_Detail
{
    public string city;
    public int city_code;
    public string district;
    public string province;
    public string street;
    public string street_number;

    public Address_Detail(string temp) {
        Debug.Log( "temp = " +temp);
    }

    /// <summary>
    /// Parses city_code with int.Parse, which throws on a non-numeric value and stops the request
    /// coroutine before AskPackageIndex is called.
    /// </summary>
    public Address_Detail(LitJson.JsonData temp) {
        Debug.Log("temp = " +temp);

        this.city = temp["city"].ToString();
        this.city_code = int.Parse(temp["city_code"].ToString());
        this.district = temp["district"].ToString();
        this.province = temp["province"].ToString();
        this.street = temp["street"].ToString();
        this.street_number = temp["street_number"].ToString();
    }

    public Address_Detail(string city, int city_code, string district, string province, string street, string street_number)
    {
        this.city = city;
        this.city_code = city_code;
        this.district = district;
        this.province = province;
        this.street = street;
        this.street_number = street_number;
    }
}

public class Point
{
    public string x;
    public string y;

    public Point(string x,string y) {
        this.x = x;
        this.y = y;
    }
}
