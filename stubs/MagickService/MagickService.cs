// Stand-in for the local spell service: answers GET /magick/PHRASE with the codes of the spell words in it.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class MagickService
{
    static readonly (string word, string code)[] spells = { ("炎", "1"), ("氷", "2"), ("雷", "3"), ("撃て", "4"), ("爆発", "5") };

    static void Main()
    {
        Start();
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Start()
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:5000/magick/");
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string phrase = Uri.UnescapeDataString(context.Request.RawUrl.Substring("/magick/".Length));
                string codes = string.Join(",", spells.Where(s => phrase.Contains(s.word)).Select(s => s.code));
                context.Response.Close(Encoding.UTF8.GetBytes(codes), false);
            }
        }) { IsBackground = true }.Start();
    }
}
