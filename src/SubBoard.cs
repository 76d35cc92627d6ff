/*
 * Keeps one 3x3 sub-board: counts claimed cells and checks its eight lines after each claim. A win
 * is sent to the other clients as SetSubBoardWon, which records the winner ID, colours the board
 * and asks MainBoard to check for a game win.
 */
using UnityEngine;

public class SubBoard : MonoBehaviour
{

	public Cube[] cubes;
	public MainBoard mainBoard;
	
	private int numberOfCubesClicked;
	private int subBoardWinner;
	private bool hasPlayerWon;
	
	private PhotonView photonView;

	// Use this for initialization
	void Start ()
	{
		photonView = GetComponent<PhotonView>();
	}
    
	public PhotonView PhotonView 
	{
		get {return photonView;}
	}
	public int CubesClicked {
		get {return numberOfCubesClicked;}
		set {numberOfCubesClicked = value;}
	}
	public int SubBoardWinner 
	{
		get {
			return subBoardWinner;
		}
	}

	public bool CheckForWin()
	{
		// Once hasPlayerWon is set, this returns true without rechecking, so the win message is
		// sent only once from this client.
		if (hasPlayerWon == false)
		{
			if(
				CheckThreeBlocks(cubes[0],cubes[1],cubes[2]) ||
				CheckThreeBlocks(cubes[3],cubes[4],cubes[5]) ||
				CheckThreeBlocks(cubes[6],cubes[7],cubes[8]) ||
				CheckThreeBlocks(cubes[0],cubes[3],cubes[6]) ||
				CheckThreeBlocks(cubes[1],cubes[4],cubes[7]) ||
				CheckThreeBlocks(cubes[2],cubes[5],cubes[8]) ||
				CheckThreeBlocks(cubes[0],cubes[4],cubes[8]) ||
				CheckThreeBlocks(cubes[6],cubes[4],cubes[2]))
			{
				return true;
			}
			else
				return false;
		}
		else return true;

	}
	
	private bool CheckThreeBlocks(Cube first, Cube second, Cube third)
	{
		// Zero marks an unclaimed cell, so a line with any empty cell cannot win.
		if(first.PlayerThatClicked == 0 || second.PlayerThatClicked == 0 || third.PlayerThatClicked == 0)
		{
			return false;

		}
		else if(first.PlayerThatClicked == second.PlayerThatClicked && second.PlayerThatClicked == third.PlayerThatClicked)
		{
			photonView.RPC ("SetSubBoardWon", PhotonTargets.Others, first.PlayerThatClicked);
			return hasPlayerWon = true;
		}
		return false;
	}


	[RPC]
	private void SetSubBoardWon(int playerID)
	{
		PhotonPlayer player = PhotonPlayer.Find(playerID);
		subBoardWinner = playerID;
		
		mainBoard.CheckForWin();
		renderer.material.color = TTTPhoton.PlayerByPhotonPlayer(player).Colour;
        
	}

	[RPC]
	public void IncrementCubesClicked()
	{
		// MainBoard reads nine as a full board.
		CubesClicked ++;
	}
}
