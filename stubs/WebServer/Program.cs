// Stands in for the studio's update/feedback web server (update.php and feedback.php).
// It listens on 127.0.0.1 and also serves as the HTTP proxy the game is pointed at (http_proxy), so request
// targets may be absolute URIs such as "POST http://studio.example/dev/<game>/update.php HTTP/1.1".
// Usage: dotnet run --project stubs/WebServer -- [--port 8089] [--version 0.95] [--build 700] [--url http://...]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

static class WebServer {
	static int port = 8089;
	static string version = "0.90";
	static int build = 697;
	static string url = "http://127.0.0.1:8089/download";

	static void Main (string[] args) {
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
				case "--port": port = int.Parse(args[i + 1]); break;
				case "--version": version = args[i + 1]; break;
				case "--build": build = int.Parse(args[i + 1]); break;
				case "--url": url = args[i + 1]; break;
				default: throw new ArgumentException("unknown option " + args[i]);
			}
		}
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("listening on http://127.0.0.1:" + port + "/ (newest version " + version + " build " + build + ", url " + url + ")");
		while (true) {
			TcpClient client = listener.AcceptTcpClient();
			Task.Run(() => serve(client));
		}
	}

	static void serve (TcpClient client) {
		using (client) {
			NetworkStream stream = client.GetStream();
			int status = 200;
			string body;
			try {
				string head = readHead(stream);
				string[] lines = head.Split("\r\n");
				string[] request = lines[0].Split(' ');
				int length = 0;
				foreach (string line in lines) {
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
				}
				byte[] content = new byte[length];
				stream.ReadExactly(content, 0, length);
				Dictionary<string, string> fields = new Dictionary<string, string>();
				foreach (string pair in Encoding.UTF8.GetString(content).Split('&', StringSplitOptions.RemoveEmptyEntries)) {
					int eq = pair.IndexOf('=');
					if (eq < 0) fields[WebUtility.UrlDecode(pair)] = "";
					else fields[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
				string path = request[1].Split('?')[0];
				if (path.EndsWith("update.php")) body = update(fields["o"]);
				else if (path.EndsWith("feedback.php")) {
					Console.WriteLine("feedback: " + fields["param"]);
					body = "ok";
				} else {
					status = 404;
					body = "not found";
				}
				Console.WriteLine(request[0] + " " + request[1] + " -> " + status);
			} catch (Exception e) {
				status = 400;
				body = "bad request: " + e.Message;
				Console.WriteLine(body);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			string reply = "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Bad Request") +
				"\r\nContent-Type: " + (status == 200 && body.StartsWith("{") ? "application/json" : "text/plain") + "; charset=utf-8" +
				"\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(reply));
			stream.Write(bytes);
		}
	}

	// Reads up to and including the blank line that ends the headers; returns them without it.
	static string readHead (Stream stream) {
		MemoryStream head = new MemoryStream();
		while (true) {
			int b = stream.ReadByte();
			if (b < 0) throw new EndOfStreamException("connection closed before the headers ended");
			head.WriteByte((byte)b);
			byte[] buf = head.GetBuffer();
			long n = head.Length;
			if (n >= 4 && buf[n - 4] == '\r' && buf[n - 3] == '\n' && buf[n - 2] == '\r' && buf[n - 1] == '\n') {
				return Encoding.ASCII.GetString(buf, 0, (int)n - 4);
			}
		}
	}

	// o is {"store":0,"version":"0.90","build":697}; an update is offered when the newest version is higher,
	// or the same with a higher build.
	static string update (string o) {
		JsonElement asked = JsonDocument.Parse(o).RootElement;
		decimal askedVersion = decimal.Parse(text(asked.GetProperty("version")), CultureInfo.InvariantCulture);
		int askedBuild = int.Parse(text(asked.GetProperty("build")), CultureInfo.InvariantCulture);
		decimal newest = decimal.Parse(version, CultureInfo.InvariantCulture);
		bool offer = newest > askedVersion || (newest == askedVersion && build > askedBuild);
		Console.WriteLine("update check: " + o + " -> update " + offer.ToString().ToLowerInvariant());
		return "{\"update\":" + (offer ? "true" : "false") + ",\"version\":\"" + version + "\",\"build\":" + build +
			",\"url\":\"" + Uri.EscapeDataString(url) + "\"}";
	}

	static string text (JsonElement value) {
		return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
	}
}
