// Stand-in for the Photon client: only the members that the game's scripts and the host call.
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
	public int ID;

	public static PhotonPlayer Find(int id)
	{
		// An unknown ID creates and caches a new player here, whereas PUN's PhotonPlayer.Find
		// returns null for an actor that is not in the room.
		if (!players.ContainsKey(id)) players[id] = new PhotonPlayer {ID = id};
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

	// sent before it runs here, so that the RPCs it sends reach the others after it
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.networkingPeer.Send((target == PhotonTargets.AllBuffered ? "B " : "R ") + viewID + " " + methodName
			+ string.Concat(parameters.Select(p => p is PhotonPlayer ? " p" + ((PhotonPlayer)p).ID : " i" + p)));
		if (target != PhotonTargets.Others) gameObject.SendMessage(methodName, parameters);
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour {public PhotonView photonView {get {return GetComponent<PhotonView>();}}}
}

public static class GameObjectExtensions {public static PhotonView GetPhotonView(this GameObject go) {return go.GetComponent<PhotonView>();}}

public class InputToEvent : UnityEngine.MonoBehaviour
{
	public static GameObject goPointedAt;
	public static Vector3 inputHitPos;
}

public class NetworkingPeer
{
	StreamWriter writer;
	ConcurrentQueue<string> incoming = new ConcurrentQueue<string>();
	int serverTimeOffset;

	public int ServerTimeInMilliSeconds {get {return serverTimeOffset + Environment.TickCount;}}

	internal void Connect(string[] address)
	{
		NetworkStream stream = new TcpClient(address[0], int.Parse(address[1])).GetStream();
		writer = new StreamWriter(stream) {AutoFlush = true};
		StreamReader reader = new StreamReader(stream);
		new Thread(() => {for (string line; (line = reader.ReadLine()) != null;) incoming.Enqueue(line);}) {IsBackground = true}.Start();
	}

	internal void Send(string line) {writer.WriteLine(line);}

	public void DispatchIncomingCommands()
	{
		string line;
		while (incoming.TryDequeue(out line))
		{
			string[] words = line.Split(' ');
			int id = words.Length > 1 ? int.Parse(words[1]) : 0;
			if (words[0] == "failed") PhotonNetwork.SendToAll("OnPhotonRandomJoinFailed");
			else if (words[0] == "joined")
			{
				PhotonNetwork.player = PhotonPlayer.Find(id);
				PhotonNetwork.playerList = words.Skip(2).Select(w => PhotonPlayer.Find(int.Parse(w))).ToArray();
				PhotonNetwork.SendToAll("OnJoinedRoom");
			}
			else if (words[0] == "entered")
			{
				PhotonNetwork.playerList = PhotonNetwork.playerList.Append(PhotonPlayer.Find(id)).ToArray();
				PhotonNetwork.SendToAll("OnPhotonPlayerConnected", PhotonPlayer.Find(id));
			}
			else if (words[0] == "time") serverTimeOffset = id - Environment.TickCount;
			else if (words[0] == "destroy") UnityEngine.Object.Destroy(PhotonView.Find(id).gameObject);
			else PhotonView.Find(id).gameObject.SendMessage(words[2], words.Skip(3).Select(w => w[0] == 'p' ? PhotonPlayer.Find(int.Parse(w.Substring(1))) : (object)int.Parse(w.Substring(1))).ToArray());
		}
	}
}

public static class PhotonNetwork
{
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	public static PhotonPlayer player;
	public static PhotonPlayer[] playerList;
	static HashSet<int> allocated = new HashSet<int>();

	internal static void SendToAll(string methodName, params object[] parameters)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) go.SendMessage(methodName, parameters);
	}

	/// <summary>
	/// The gameVersion argument is ignored here. OnJoinedLobby is sent at once, inside this call,
	/// while PUN connects asynchronously and reports the lobby callback later.
	/// </summary>
	public static void ConnectUsingSettings(string gameVersion)
	{
		networkingPeer.Connect(PhotonServer.Address);
		SendToAll("OnJoinedLobby");
	}

	public static void JoinRandomRoom() {networkingPeer.Send("join");}
	/// <summary>
	/// The roomName argument is ignored in this stub, while PUN creates a room with that name.
	/// </summary>
	public static void CreateRoom(string roomName) {networkingPeer.Send("create");}
	public static void FetchServerTimestamp() {networkingPeer.Send("time");}

	// the owner's actor ID × 1000 + a number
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
