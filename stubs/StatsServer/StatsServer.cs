// Stand-in for the stats server behind http://127.0.0.1/phpdemo/netb/t1/ (countFee.php and
// countUserInfo.php), which is not part of the project: it logs each request's script and
// fields, counts the requests per script (for countFee.php also the fee and ad counts from c_fee
// and c_adv), and answers with those counts. Start it beside the game with
// `dotnet run --project stubs/StatsServer` (port 80 on this machine).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class StatsServer : IDisposable
{
	public const string Prefix = "http://127.0.0.1:80/phpdemo/netb/t1/";
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, int> requests = new Dictionary<string, int>();
	int fee, adv;

	// What the server printed, for whoever runs it in-process.
	public TextWriter Log = Console.Out;

	public void Start()
	{
		listener.Prefixes.Add(Prefix);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			NameValueCollection fields = HttpUtility.ParseQueryString(context.Request.Url.Query);
			using (var reader = new StreamReader(context.Request.InputStream))
				fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
			string script = Path.GetFileName(context.Request.Url.AbsolutePath);
			string answer = Handle(script, fields);
			context.Response.StatusCode = answer == null ? 404 : 200;
			byte[] body = Encoding.UTF8.GetBytes(answer ?? "no such script: " + script);
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public string Handle(string script, NameValueCollection fields)
	{
		if (script != "countFee.php" && script != "countUserInfo.php")
			return null;
		var sb = new StringBuilder(script + ":");
		foreach (string key in fields.AllKeys)
			sb.Append(" " + key + "=" + fields[key]);
		string answer;
		lock (requests)
		{
			requests[script] = requests.GetValueOrDefault(script) + 1;
			answer = script + " requests=" + requests[script];
			if (script == "countFee.php")
			{
				fee += fields["c_fee"] == "1" ? 1 : 0;
				adv += fields["c_adv"] == "1" ? 1 : 0;
				answer += " fee=" + fee + " adv=" + adv;
			}
			Log.WriteLine(sb);
		}
		return answer;
	}

	public void Dispose() { listener.Close(); }

	public static void Main()
	{
		var server = new StatsServer();
		server.Start();
		Console.WriteLine("stats server stand-in listening on " + Prefix);
		Thread.Sleep(Timeout.Infinite);
	}
}
