// Stand-in for the Unity engine (not Unity itself): time, input, screen, application, saved
// settings, log, device info, web requests, and AndroidJavaClass, which stands for the Android
// app's UnityPlayerActivity: it logs each static call and does nothing else. It is the pay and ad
// side too, so it always answers unpaid: nothing ever calls the game's success callbacks back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7 }

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public enum GraphicsDeviceType { Null = 4 }

	[Flags]
	public enum CopyTextureSupport { None = 0 }

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get; private set; }

		// One frame: 1/targetFrameRate seconds when set, else 1/60, times timeScale.
		internal static void Advance()
		{
			float dt = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			timeScale = 1;
		}
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
	}

	public class Event
	{
		public EventType type;
		public Vector2 mousePosition;
		public static Event current { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed portrait size in this stub, whatever the window; Unity reports the real screen or
		/// window size.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string identifier { get; set; }
		public static bool isQuitting { get; private set; }
		public static event Action quitting;

		public static void Quit()
		{
			// Unlike Unity, where Quit ends the player, this only raises the flag and the quitting
			// event, and the program keeps running and taking frames.
			isQuitting = true;
			quitting?.Invoke();
		}

		internal static void Reset()
		{
			targetFrameRate = -1;
			isQuitting = false;
			quitting = null;
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// The real machine where .NET tells it; there is no graphics device.
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}
		public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " " + Environment.ProcessorCount + "-core"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
		public static int graphicsMemorySize { get { return 0; } }
		public static CopyTextureSupport copyTextureSupport { get { return CopyTextureSupport.None; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static GraphicsDeviceType graphicsDeviceType { get { return GraphicsDeviceType.Null; } }
		public static string graphicsDeviceVendor { get { return "none"; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
		public static bool graphicsMultiThreaded { get { return false; } }
		public static int supportedRenderTargetCount { get { return 0; } }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A real HTTP request: a POST of the form when one is given, else a GET.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;

		public string error { get; private set; }
		public string text { get; private set; } = "";
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form) { task = Send(url, form); }

		async Task Send(string url, WWWForm form)
		{
			try
			{
				var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public class AndroidJavaClass : IDisposable
	{
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public void Dispose() { }
	}
}
