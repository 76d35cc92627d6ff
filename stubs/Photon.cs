// Stand-in for the Photon client: only the members that the game's scripts and the host call.
// It talks to the stand-in server (PhotonServer.cs) a line of text a message.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public enum PhotonTargets {All, Others, AllBuffered}

public class RPC : Attribute {}

public class PhotonPlayer
{
	static Dictionary<int, PhotonPlayer> players = new Dictionary<int, PhotonPlayer>();
	public readonly int ID;

	PhotonPlayer(int id) {ID = id;}

	// one object for each player in the room
	public static PhotonPlayer Find(int id)
	{
		if (!players.ContainsKey(id)) players[id] = new PhotonPlayer(id);
		return players[id];
	}
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID, instantiationId, prefix;

	public int ownerId {get {return viewID / 1000;}}
	public bool isSceneView {get {return ownerId == 0;}}
	public bool isMine {get {return ownerId == PhotonNetwork.player.ID;}}

	public static PhotonView Find(int viewID)
	{
		return UnityEngine.Object.live.Select(o => o.GetComponent<PhotonView>()).FirstOrDefault(v => v != null && v.viewID == viewID);
	}

	// sent before it runs here, so that the RPCs it sends in turn reach the others after it
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.networkingPeer.Send((target == PhotonTargets.AllBuffered ? "B " : "R ") + viewID + " " + methodName
			+ string.Concat(parameters.Select(p => p is PhotonPlayer ? " p" + ((PhotonPlayer)p).ID : " i" + p)));
		if (target != PhotonTargets.Others) gameObject.SendMessage(methodName, parameters);
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView {get {return GetComponent<PhotonView>();}}
	}
}

public static class GameObjectExtensions
{
	public static PhotonView GetPhotonView(this GameObject go) {return go.GetComponent<PhotonView>();}
}

// the host sets what the input points at
public class InputToEvent : UnityEngine.MonoBehaviour
{
	public static GameObject goPointedAt;
	public static Vector3 inputHitPos;
}

public class NetworkingPeer
{
	StreamWriter writer;
	ConcurrentQueue<string> incoming = new ConcurrentQueue<string>();
	int serverTime, receivedAt;

	public int ServerTimeInMilliSeconds {get {return serverTime + Environment.TickCount - receivedAt;}}

	internal void Connect(string hostAndPort)
	{
		string[] address = hostAndPort.Split(':');
		NetworkStream stream = new TcpClient(address[0], int.Parse(address[1])).GetStream();
		writer = new StreamWriter(stream) {AutoFlush = true};
		new Thread(() => {
			StreamReader reader = new StreamReader(stream);
			try {for (string line; (line = reader.ReadLine()) != null;) incoming.Enqueue(line);}
			catch (IOException) {}
		}) {IsBackground = true}.Start();
	}

	internal void Send(string line)
	{
		writer.WriteLine(line);
	}

	// runs on the host's thread what came in
	public void DispatchIncomingCommands()
	{
		string line;
		while (incoming.TryDequeue(out line))
		{
			string[] words = line.Split(' ');
			PhotonView view = words.Length > 1 ? PhotonView.Find(int.Parse(words[1])) : null;
			switch (words[0])
			{
				case "failed":
					PhotonNetwork.SendToAll("OnPhotonRandomJoinFailed");
					break;
				case "joined":
					PhotonNetwork.player = PhotonPlayer.Find(int.Parse(words[1]));
					PhotonNetwork.playerList = words.Skip(2).Select(id => PhotonPlayer.Find(int.Parse(id))).ToArray();
					PhotonNetwork.SendToAll("OnJoinedRoom");
					break;
				case "entered":
					PhotonPlayer other = PhotonPlayer.Find(int.Parse(words[1]));
					PhotonNetwork.playerList = PhotonNetwork.playerList.Append(other).ToArray();
					PhotonNetwork.SendToAll("OnPhotonPlayerConnected", other);
					break;
				case "time":
					serverTime = int.Parse(words[1]);
					receivedAt = Environment.TickCount;
					break;
				case "destroy":
					if (view != null) UnityEngine.Object.Destroy(view.gameObject);
					break;
				default:
					object[] parameters = words.Skip(3).Select(p => p[0] == 'p' ? PhotonPlayer.Find(int.Parse(p.Substring(1))) : (object)int.Parse(p.Substring(1))).ToArray();
					if (view != null) view.gameObject.SendMessage(words[2], parameters);
					break;
			}
		}
	}
}

public static class PhotonNetwork
{
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	public static PhotonPlayer player;
	public static PhotonPlayer[] playerList = new PhotonPlayer[0];
	static HashSet<int> allocated = new HashSet<int>();

	internal static void SendToAll(string methodName, params object[] parameters)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) go.SendMessage(methodName, parameters);
	}

	// the setting PHOTON_SERVER names the server as host:port
	public static void ConnectUsingSettings(string gameVersion)
	{
		networkingPeer.Connect(PhotonServer.Address);
		SendToAll("OnJoinedLobby");
	}

	public static void JoinRandomRoom() {networkingPeer.Send("join");}
	public static void CreateRoom(string roomName) {networkingPeer.Send("create");}
	public static void FetchServerTimestamp() {networkingPeer.Send("time");}

	// Photon's numbering: the owner's actor ID × 1000 + a number
	public static int AllocateViewID()
	{
		int viewID = player.ID * 1000 + 1;
		while (!allocated.Add(viewID)) viewID++;
		return viewID;
	}

	public static void UnAllocateViewID(int viewID) {allocated.Remove(viewID);}

	public static void Destroy(GameObject go)
	{
		networkingPeer.Send("destroy " + go.GetPhotonView().viewID);
		UnityEngine.Object.Destroy(go);
	}
}
