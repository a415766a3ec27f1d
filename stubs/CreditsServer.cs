// Stand-in for the credits server that RequestManager posts to: HTTP on 127.0.0.1 on a free port,
// accounts kept in memory. It starts with none, so every account is unpaid until a test's own
// call gives it credits.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class CreditsServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly ConcurrentDictionary<string, int> accounts = new ConcurrentDictionary<string, int>();
    public string Url { get; }

    public CreditsServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    public void SetCredits(string email, int credits) => accounts[email] = credits;

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            string email = form["email"] ?? "";
            if (context.Request.Url.AbsolutePath.EndsWith("/charge"))
                Charge(email, int.Parse(form["test"]));
            byte[] body = Encoding.UTF8.GetBytes(accounts.TryGetValue(email, out int credits) ? "\"" + credits + "\"" : "null");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    /// <summary>One credit (1111) pays for the four tests: a test is charged once per credit.</summary>
    void Charge(string email, int testIndex)
    {
        if (!accounts.TryGetValue(email, out int credits) || credits <= 0) return;
        int places = credits % 1111 == 0 ? 1111 : credits % 1111;
        if (places / testIndex % 10 > 0) accounts[email] = credits - testIndex;
    }

    public void Dispose() => listener.Close();
}
