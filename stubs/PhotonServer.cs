// Stand-in for the Photon server: a relay on loopback with one room, a line of text a message.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class PhotonServer
{
	public static string[] Address {get {return (Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "localhost:5055").Split(':');}}

	public readonly int Port;
	SortedDictionary<int, StreamWriter> room = new SortedDictionary<int, StreamWriter>();
	List<string> buffered = new List<string>();
	Stopwatch clock = Stopwatch.StartNew();

	public PhotonServer(int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(() => {
			for (int id = 1; ; id++)
			{
				NetworkStream stream = listener.AcceptTcpClient().GetStream();
				int actorID = id;
				new Thread(() => Serve(stream, actorID)) {IsBackground = true}.Start();
			}
		}) {IsBackground = true}.Start();
	}

	void Serve(NetworkStream stream, int id)
	{
		StreamReader reader = new StreamReader(stream);
		StreamWriter writer = new StreamWriter(stream) {AutoFlush = true};
		try
		{
			for (string line; (line = reader.ReadLine()) != null;) lock (room)
			{
				// Every create or join lands in the one room here, whatever its name; a Photon
				// server keeps rooms apart.
				if (line == "join" && room.Count == 0) writer.WriteLine("failed");
				else if (line == "join" || line == "create")
				{
					foreach (StreamWriter other in room.Values) other.WriteLine("entered " + id);
					room[id] = writer;
					writer.WriteLine("joined " + id + " " + string.Join(" ", room.Keys));
					buffered.ForEach(writer.WriteLine);
				}
				else if (line == "time") writer.WriteLine("time " + clock.ElapsedMilliseconds);
				else
				{
					if (line.StartsWith("B ")) buffered.Add(line);
					foreach (StreamWriter other in room.Values) if (other != writer) other.WriteLine(line);
				}
			}
		}
		catch (IOException) {}
		lock (room) room.Remove(id);
	}
}
