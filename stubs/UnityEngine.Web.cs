// Stands in for the Unity engine's WWW and PlayerPrefs (UnityEngine): a real HTTP GET with the runtime's
// client, which honours http_proxy; saved values in a small text file whose path is a setting.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient client;
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			client = client ?? new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
			download = client.GetByteArrayAsync(url);
		}

		byte[] bytes => download.IsCompletedSuccessfully ? download.Result : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);

		// the size is read from the PNG header
		public Texture2D texture => bytes.Length < 24 ? null :
			new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)));

		/// <summary>
		/// Does nothing here; Unity's Dispose stops the download and frees it.
		/// </summary>
		public void Dispose()
		{
		}

		// the frame that waits for a download waits until it is over
		internal bool Wait()
		{
			((IAsyncResult)download).AsyncWaitHandle.WaitOne();
			return true;
		}
	}

	public static class PlayerPrefs
	{
		static string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ??
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tractor-playerprefs");
		static Dictionary<string, int> values;

		// the file the values are kept in; setting it reads them again from there
		public static string path
		{
			get => file;
			set { file = value; values = null; }
		}

		static Dictionary<string, int> Values => values = values ?? (File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>());

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
	}
}
