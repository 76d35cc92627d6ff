using UnityEngine;

public class TTTPhoton : MonoBehaviour
{

	public static TTTPhoton manager;

	private static Player[] players;
	private static Player playerToPlay;
	private static bool gameInProgress;
	private PhotonView photonView;

	public PhotonView TTTPhotonView 
	{
		get {return photonView;}
	}
	public static Player PlayerToPlay 
	{
		get {return playerToPlay;}
	}
	public static bool GameInProgress 
	{
		get {return gameInProgress;}
		set {gameInProgress = value;}
	}

	void Awake ()
	{
		manager = this;
		photonView = GetComponent<PhotonView>();
	}

	// Use this for initialization
	void Start ()
	{
		PhotonNetwork.ConnectUsingSettings("1.0");
	}

	void OnJoinedLobby ()
	{
		PhotonNetwork.JoinRandomRoom();
	}

	void OnPhotonRandomJoinFailed ()
	{
		PhotonNetwork.CreateRoom("TTT");
	}

	void OnJoinedRoom ()
	{
		StartGame();
	}

	void OnPhotonPlayerConnected (PhotonPlayer player)
	{
		StartGame();
	}

	// once two players are in the room: the lower actor ID is blue and plays first
	private void StartGame ()
	{
		if (PhotonNetwork.playerList.Length == 2)
		{
			PhotonPlayer first = PhotonNetwork.playerList[0];
			PhotonPlayer second = PhotonNetwork.playerList[1];
			if (second.ID < first.ID)
			{
				first = second;
				second = PhotonNetwork.playerList[0];
			}
			players = new Player[] {new Player("Player " + first.ID, Color.blue, first), new Player("Player " + second.ID, Color.red, second)};
			playerToPlay = players[0];
			gameInProgress = true;
		}
	}

	[RPC]
	private void SwapPlayers ()
	{
		playerToPlay = playerToPlay == players[0] ? players[1] : players[0];
	}

	public static Player PlayerByPhotonPlayer (PhotonPlayer player)
	{
		foreach (Player p in players)
		{
			if (p.Owner == player)
			{
				return p;
			}
		}
		return null;
	}
}
