// Stand-in for Unity's Windows speech recognition; the host's microphone is Engine.Hear.
using System;

namespace UnityEngine.Windows.Speech;

public struct PhraseRecognizedEventArgs
{
    public string text;
}

public enum ConfidenceLevel
{
    High
}

public class KeywordRecognizer(string[] keywords)
{
    public event Action<PhraseRecognizedEventArgs> OnPhraseRecognized;

    public void Start() => Engine.heard += Hear;
    public void Dispose() => Engine.heard -= Hear;

    void Hear(string phrase)
    {
        if (Array.IndexOf(keywords, phrase) >= 0)
            OnPhraseRecognized?.Invoke(new PhraseRecognizedEventArgs { text = phrase });
    }
}

public class DictationRecognizer
{
    float lastHeard;
    public event Action<string, ConfidenceLevel> DictationResult;
    public event Action<string, int> DictationError;

    public void Start()
    {
        lastHeard = Time.time;
        Engine.heard += Hear;
    }

    public void Stop() => Engine.heard -= Hear;
    public void Dispose() => Stop();

    void Hear(string phrase)
    {
        // Like Windows dictation, it has stopped by itself after 20 s with nothing heard.
        if (Time.time - lastHeard >= 20)
        {
            // The 20 s timeout is noticed only when a later phrase arrives, and that phrase is
            // dropped, whereas Unity stops at the timeout itself.
            Stop();
            return;
        }
        lastHeard = Time.time;
        DictationResult?.Invoke(phrase, ConfidenceLevel.High);
    }
}
