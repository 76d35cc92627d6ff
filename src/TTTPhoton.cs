/*
 * Runs a two-player turn game over Photon: Start connects, the lobby callback tries a random room,
 * and a failed try creates one. StartGame runs from both OnJoinedRoom and OnPhotonPlayerConnected,
 * so each client sets up the players, the first turn and the in-progress flag once the room holds
 * two. That state is static, shared through the manager instance and the properties. SwapPlayers,
 * an RPC, hands the turn to the other player.
 */
using System.Linq;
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

	// the lower actor ID is blue and plays first
	private void StartGame ()
	{
		if (PhotonNetwork.playerList.Length == 2)
		{
			// Sorting by actor ID gives both clients the same players array, whichever client
			// joined first.
			PhotonPlayer[] byID = PhotonNetwork.playerList.OrderBy(p => p.ID).ToArray();
			players = new Player[] {new Player("Player " + byID[0].ID, Color.blue, byID[0]), new Player("Player " + byID[1].ID, Color.red, byID[1])};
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
		return players.FirstOrDefault(p => p.Owner == player);
	}
}
