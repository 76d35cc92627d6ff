/*
 * Claims one cell of a sub-board for the player whose turn it is. A local click is broadcast to
 * every client, and each checks the turn, colours the cell, records the clicker's ID, and forwards
 * the turn swap and the next target sub-board.
 */
using System.Linq;
using UnityEngine;

public class Cube : MonoBehaviour
{

	private TTTPhoton localNetwork;
	public SubBoard parentBoard;
	public SubBoard targetBoard;
	
	private bool clicked = false;
	private int playerThatClicked;
	private PhotonView photonView;

	public int PlayerThatClicked {

		get {return playerThatClicked;}
		set {playerThatClicked = value;}
	}
	public bool Clicked {
		get {return clicked;}
	}
    // Use this for initialization
	void Start () 
	{
		photonView = GetComponent<PhotonView>();
		localNetwork = TTTPhoton.manager;

	}
	
	void OnMouseDown ()
	{

		if (!clicked) 
		{
			// A null active board means any sub-board may be played.
			if (MainBoard.ActiveBoard == null || parentBoard == MainBoard.ActiveBoard)
			{
				photonView.RPC ("PlayerClickedCube", PhotonTargets.All, PhotonNetwork.player);
			}

		}
	}

	[RPC]
	private void PlayerClickedCube(PhotonPlayer playerThatClicked)
	{
		if(TTTPhoton.PlayerToPlay.Owner == playerThatClicked)
		{
			SetCubeClicked(playerThatClicked);
			localNetwork.TTTPhotonView.RPC("SwapPlayers", PhotonTargets.Others);

			
			parentBoard.mainBoard.PhotonView.RPC("TargetBoard", PhotonTargets.Others, parentBoard.PhotonView.viewID, targetBoard.PhotonView.viewID);
		}


	}

	[RPC]
	private void SetCubeClicked(PhotonPlayer playerThatClicked)
	{
		Player player = TTTPhoton.PlayerByPhotonPlayer(playerThatClicked);
		clicked = true;
		renderer.material.color = player.Colour;
		// Unclaimed cells keep zero, which SubBoard's line checks skip.
		PlayerThatClicked = playerThatClicked.ID;
		parentBoard.CheckForWin ();
		parentBoard.IncrementCubesClicked ();
	}


}
