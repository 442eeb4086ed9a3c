// Stands in for the house-ad server (ias.evlerel.example), an ad service that is not rebuilt: a loopback HTTP
// server that answers what a proxy receives, GET http://host/path, with the file of that name under ad/.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class HouseAdServer
{
	// starts it and gives its address, for http_proxy
	public static string Start()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				using (var client = listener.AcceptTcpClient())
				{
					try
					{
						Answer(client.GetStream());
					}
					catch (IOException)
					{
					}
				}
			}
		}) { IsBackground = true }.Start();
		return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void Answer(NetworkStream stream)
	{
		var reader = new StreamReader(stream);
		string request = reader.ReadLine() ?? "";
		while (!string.IsNullOrEmpty(reader.ReadLine()))
		{
		}
		string[] parts = request.Split(' ');
		string file = parts.Length < 2 ? "" : Path.Combine(AppContext.BaseDirectory, "ad", Path.GetFileName(parts[1]));
		byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
		string status = File.Exists(file) ? "200 OK" : "404 Not Found";
		stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
		stream.Write(body);
	}
}
