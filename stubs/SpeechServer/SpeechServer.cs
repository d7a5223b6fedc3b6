// Stand-in for the speech recognition service that level 21 (GuanKa_voice) calls, listening on 127.0.0.1.
// GET /oauth/2.0/token answers a fresh access_token. POST /server_api?...&token=T checks the token and
// that the body is 8000 Hz 16-bit PCM (Content-Type audio/pcm;rate=8000) with sound in it, then answers
// {"err_no":0,"result":["WORD"]} with the word it was started with; else err_no and err_msg, no result.
// Start: dotnet run --project stubs/SpeechServer -- WORD [PORT]   (port 8090 by default)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class SpeechServer
{
    readonly HttpListener listener = new HttpListener();
    readonly HashSet<string> tokens = new HashSet<string>();
    readonly string word;
    public readonly int Port;

    public static void Main(string[] args)
    {
        var server = new SpeechServer(args.Length > 0 ? args[0] : "妈妈", args.Length > 1 ? int.Parse(args[1]) : 8090);
        Console.WriteLine("listening on http://127.0.0.1:" + server.Port);
        server.Run();
    }

    /// <summary>Listens on PORT (0: a free one) and answers WORD to every recording with sound in it.</summary>
    public SpeechServer(string word, int port = 0)
    {
        this.word = word;
        if (port == 0) { var free = new TcpListener(IPAddress.Loopback, 0); free.Start(); port = ((IPEndPoint)free.LocalEndpoint).Port; free.Stop(); }
        Port = port;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
    }

    public void Run() { while (listener.IsListening) try { Answer(listener.GetContext()); } catch (Exception e) { if (listener.IsListening) Console.WriteLine(e.Message); } }
    public void Stop() { listener.Close(); }

    void Answer(HttpListenerContext c)
    {
        string json;
        if (c.Request.Url.AbsolutePath == "/oauth/2.0/token")
        {
            string token = Guid.NewGuid().ToString("N");
            lock (tokens) tokens.Add(token);
            json = "{\"access_token\":\"" + token + "\",\"expires_in\":2592000}";
        }
        else if (c.Request.Url.AbsolutePath == "/server_api")
        {
            var body = new MemoryStream();
            c.Request.InputStream.CopyTo(body);
            byte[] pcm = body.ToArray();
            bool known;
            lock (tokens) known = tokens.Contains(c.Request.QueryString["token"] ?? "");
            if (!known) json = Error(3302, "authentication failed");
            else if (c.Request.HttpMethod != "POST" || !(c.Request.ContentType ?? "").Replace(" ", "").Equals("audio/pcm;rate=8000") || pcm.Length % 2 != 0) json = Error(3300, "input param is error: 8000 Hz 16 bit pcm expected");
            else if (Loudest(pcm) < 1000) json = Error(3301, "speech quality error: no sound");
            else json = "{\"err_no\":0,\"err_msg\":\"success.\",\"result\":[" + JsonSerializer.Serialize(word, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }) + "]}";
        }
        else { c.Response.StatusCode = 404; json = Error(404, "not found"); }
        Console.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.PathAndQuery + " -> " + json);
        byte[] answer = Encoding.UTF8.GetBytes(json);
        c.Response.ContentType = "application/json; charset=utf-8";
        c.Response.OutputStream.Write(answer, 0, answer.Length);
        c.Response.Close();
    }

    static string Error(int no, string message) { return "{\"err_no\":" + no + ",\"err_msg\":\"" + message + "\"}"; }

    static int Loudest(byte[] pcm)
    {
        int max = 0;
        for (int i = 0; i + 1 < pcm.Length; i += 2) max = Math.Max(max, Math.Abs((int)BitConverter.ToInt16(pcm, i)));
        return max;
    }
}
