/*
 * Turns free speech into spells. Dictation results are shown in a label and sent as a GET request
 * to a locally hosted service. The service's comma-separated reply is read as codes. Codes 1 to 3
 * spawn flame, ice or thunder prefabs in front of this object, code 5 makes each spawned object
 * explode and code 4 shoots it. Pressing L restarts dictation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Windows.Speech;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using System;
public class SpeachDectation : MonoBehaviour
{
    [SerializeField]
    Text m_Hypotheses;
    [SerializeField]
    Text m_Recognitions;
    [SerializeField]
    Text result;
    
    

    DictationRecognizer m_DictationRecognizer;
    /// <summary>
    /// The recognized text is appended to this base as its final path segment.
    /// </summary>
    const  string url = "http://localhost:5000/magick/";

    Transform CamPos;
    Vector3 Camforward;
    [SerializeField]
    GameObject Flame;
    [SerializeField]
    GameObject Thunder;
    [SerializeField] 
    GameObject Ice;
    void Start()
    {
        if (Camera.main != null)
        {
            CamPos = Camera.main.transform;
        }
        m_DictationRecognizer = new DictationRecognizer();
        // Starts OnGet by its string name, so renaming that method stops requests without any
        // compile error.
        m_DictationRecognizer.DictationResult += (text, confidence) =>
        {
            
            Debug.LogFormat("Dictation result: {0}", text);
            result.text = text;
            // Escaping keeps spaces, slashes and non-ASCII characters inside one path segment; for
            // example, a space becomes %20.
            StartCoroutine("OnGet", url + Uri.EscapeDataString(text));
        };

        m_DictationRecognizer.DictationError += (error, hresult) =>
        {
            Debug.LogErrorFormat("Dictation error: {0}; HResult = {1}.", error, hresult);
        };

        m_DictationRecognizer.Start();
    }
        
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            // Stopping and then starting again opens a fresh dictation session, for example after
            // the recognizer has ended one on its own.
            m_DictationRecognizer.Stop();
            m_DictationRecognizer.Start();
            
        }
    }
    void OnDestroy()
    {
        m_DictationRecognizer.Dispose();
    }
    /// <summary>
    /// Posts an empty form and logs either the network error or the response body. HTTP error
    /// statuses are not checked here, so their bodies are logged as normal text.
    /// </summary>
    IEnumerator OnPost(string url)
    {
        WWWForm form = new WWWForm();

        var webRequest = UnityWebRequest.Post(url, form);
        webRequest.downloadHandler = new DownloadHandlerBuffer();

        yield return webRequest.SendWebRequest();

        if (webRequest.isNetworkError)
        {
            Debug.Log(webRequest.error);
        }
        else
        {
            Debug.Log(webRequest.downloadHandler.text);
        }
    }
    IEnumerator OnGet(string url)
    {
        // The request is disposed when the coroutine leaves this scope.
        using var webRequest = UnityWebRequest.Get(url);
        webRequest.SetRequestHeader("Content-Type", "application/json");
        yield return webRequest.SendWebRequest();
        // Only a successful response is parsed. Both network and HTTP failures are just logged.
        if (webRequest.isNetworkError || webRequest.isHttpError)
        {
            Debug.Log(webRequest.error);
        }
        else
        {

            Debug.Log(webRequest.downloadHandler.text);
            // A reply of "4,1" becomes ["4","1"]. Parts are not trimmed, so " 1" would not match
            // any code.
            string[] words = webRequest.downloadHandler.text.Split(',');
            MagickSelect(words);

        }
    }
    void MagickSelect(string[] words)
    {

        List<string> magick_num = new List<string>();
        magick_num.AddRange(words);
        // Sorting puts the single-digit element codes 1 to 3 before the modifiers 4 and 5. For
        // example, "4,1,3" becomes [1,3,4]: objects are spawned for 1 and 3, each is shot, and the
        // loop stops at 4.
        magick_num.Sort();
        foreach (string i in magick_num)
        {
            
            Debug.Log(i);
            GameObject g = null;
            // The first code outside 1 to 3 ends the loop; with single-digit codes, everything
            // after it in the sorted list is also a modifier.
            if (i == "1" || i == "2" || i == "3")
            {
                
                 g = makeObject(i);
                // Modifiers apply to every spawned object. When both are present, Explode runs
                // before Shoot.
                if(magick_num.Contains("5"))
                {
                    if (g == null)
                    {
                        result.text = "詠唱に失敗しました。属性を追加してください。";
                    }
                    // Each element prefab must carry a ShotFlame component.
                    g.GetComponent<ShotFlame>().Explode();
                }
                if (magick_num.Contains("4"))
                {
                    if (g == null)
                    {
                        result.text = "詠唱に失敗しました。属性を追加してください。";
                    }
                    g.GetComponent<ShotFlame>().Shoot();
                }
            }
            else { break; }
        }
    }
    GameObject makeObject(string magick_num)
    {
        GameObject o = null;
        if (magick_num == "1")
        {
            // Spawns 3 units along this object's forward axis with its rotation; at the origin
            // facing +z, that is (0,0,3).
            o = Instantiate(Flame, this.transform.position + (this.transform.forward * 3), this.transform.rotation);
        }else
        if (magick_num == "2")
        {
            o = Instantiate(Ice, this.transform.position + (this.transform.forward * 3), this.transform.rotation);
        }else
            if (magick_num == "3")
        {
            o = Instantiate(Thunder, this.transform.position + (this.transform.forward * 3), this.transform.rotation);
        }
        // This 5-second lifetime ends shot objects before ShotFlame's 10-second timer runs out.
        Destroy(o, 5);
        return o;
    }
   
}
