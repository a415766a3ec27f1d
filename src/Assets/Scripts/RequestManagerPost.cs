/*
 * Sends URL-encoded form POSTs to the credits server and returns the reply text. PostRequestCheck
 * asks about an email. PostRequest reports a test charge using the email saved in PlayerPrefs, and
 * its reply is dropped. Both build their form and go through PostForm, which blocks until the
 * whole reply is read.
 */
using UnityEngine;
using System.Net;
using System.IO;
using System.Text;

public partial class RequestManager
{
    // Address of the credits server, set in the scene.
    public string ServerUrl;

    public string PostRequestCheck(string email)
    {
        return PostForm("check", "email=" + WebUtility.UrlEncode(email));
    }

    public void PostRequest(int testIndex, string platform)
    {
        PostForm("charge", string.Format("email={0}&test={1}&platform={2}", WebUtility.UrlEncode(PlayerPrefs.GetString("Email")), testIndex, WebUtility.UrlEncode(platform)));
    }

    string PostForm(string path, string form)
    {
        // The address is plain concatenation: a ServerUrl ending in "/api/" gives ".../api/check"
        // and ".../api/charge".
        WebRequest request = WebRequest.Create(ServerUrl + path);
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";
        byte[] data = Encoding.UTF8.GetBytes(form);
        Stream requestStream = request.GetRequestStream();
        requestStream.Write(data, 0, data.Length);
        requestStream.Close();
        WebResponse response = request.GetResponse();
        StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
        string responseFromServer = reader.ReadToEnd();
        response.Close();
        reader.Close();

        return responseFromServer;
    }
}
