// Stand-in for Unity's web requests: .NET's HttpClient does the request within SendWebRequest.
using System.Net.Http;

namespace UnityEngine.Networking;

public class DownloadHandlerBuffer
{
    public string text;
}

public class UnityWebRequest
{
    static readonly HttpClient client = new HttpClient();
    readonly HttpRequestMessage request;
    public DownloadHandlerBuffer downloadHandler = new DownloadHandlerBuffer();
    public bool isNetworkError;
    public string error;

    UnityWebRequest(HttpMethod method, string url)
    {
        request = new HttpRequestMessage(method, url);
    }

    public static UnityWebRequest Get(string url) => new UnityWebRequest(HttpMethod.Get, url);
    public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest(HttpMethod.Post, url);

    // Content-Type is dropped from a GET, which has no body.
    public void SetRequestHeader(string name, string value) => request.Headers.TryAddWithoutValidation(name, value);

    public UnityWebRequest SendWebRequest()
    {
        try
        {
            downloadHandler.text = client.Send(request).Content.ReadAsStringAsync().Result;
        }
        catch (HttpRequestException e)
        {
            isNetworkError = true;
            error = e.Message;
        }
        return this;
    }
}
