// Stand-in for Unity's web requests: .NET's HttpClient does the request within SendWebRequest.
using System.Net.Http;

namespace UnityEngine.Networking;

public class DownloadHandlerBuffer
{
    public string text;
}

public class UnityWebRequest : System.IDisposable
{
    static readonly HttpClient client = new HttpClient();
    readonly HttpRequestMessage request;
    public DownloadHandlerBuffer downloadHandler = new DownloadHandlerBuffer();
    public bool isNetworkError, isHttpError;
    public string error;

    UnityWebRequest(HttpMethod method, string url)
    {
        request = new HttpRequestMessage(method, url);
    }

    public static UnityWebRequest Get(string url) => new UnityWebRequest(HttpMethod.Get, url);
    /// <summary>
    /// The form is ignored and no body is sent; Unity's Post sends the form's fields.
    /// </summary>
    public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest(HttpMethod.Post, url);

    public void SetRequestHeader(string name, string value) => request.Headers.TryAddWithoutValidation(name, value);

    /// <summary>
    /// Blocks until done; Unity's returns an async operation.
    /// </summary>
    public UnityWebRequest SendWebRequest()
    {
        try
        {
            HttpResponseMessage response = client.Send(request);
            isHttpError = !response.IsSuccessStatusCode;
            error = isHttpError ? response.ReasonPhrase : null;
            downloadHandler.text = response.Content.ReadAsStringAsync().Result;
        }
        catch (HttpRequestException e)
        {
            isNetworkError = true;
            error = e.Message;
        }
        return this;
    }

    public void Dispose() => request.Dispose();
}
