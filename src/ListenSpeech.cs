/*
 * Listens for a fixed list of spoken keywords set in the Inspector. Each recognized phrase is
 * logged, and one particular keyword spawns the flame ball prefab at the magic position. The
 * recognizer is created and started in Start and released in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Windows.Speech;


public class ListenSpeech : MonoBehaviour
{
   
   
    KeywordRecognizer keywordRecognizer;
    GameObject mainCamera;
    public GameObject flameBall;
    public GameObject lightning;
    public GameObject magicPosition;
    [SerializeField]
    string[] m_Keywords;
    [SerializeField]
    bool hasRecognized;
    KeywordRecognizer m_Recognizer;
    Dictionary<string, System.Action> keywords = new Dictionary<string, System.Action>();
    public void Awake()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }
    void Start()
    {
        m_Recognizer = new KeywordRecognizer(m_Keywords);
        m_Recognizer.OnPhraseRecognized += OnPhraseRecognized;
        // Both handlers receive every recognized phrase, in subscription order: logging runs
        // first, then the spawn check.
        m_Recognizer.OnPhraseRecognized += KeywordRecognizer_OnPhraseRecognized;
        m_Recognizer.Start();
        
    }

    // Update is called once per frame
    private void Update()
    {
        
       
    }

    void OnDestroy()
    {
        // Relies on Start having created the recognizer before this object is destroyed.
        m_Recognizer.Dispose();
    }

    private void KeywordRecognizer_OnPhraseRecognized(PhraseRecognizedEventArgs args)
    {
        if (args.text == "もえろ")
        {
            GameObject g = Instantiate(flameBall);
            // Only the position is copied from the magic position object, so the spawned object
            // keeps the prefab's rotation.
            g.transform.position = magicPosition.transform.position;
        }
        
    }

    private void OnPhraseRecognized(PhraseRecognizedEventArgs args)
    {
        Debug.Log(args.text);
        
    }
}
