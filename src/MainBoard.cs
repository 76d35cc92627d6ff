/*
 * Tracks the big board: which sub-board the next move must go to, and whether three won sub-boards
 * form a line. TargetBoard runs on clients as an RPC, recolouring cells and setting the shared
 * static ActiveBoard that Cube reads. Sub-board wins call CheckForWin, which broadcasts GameEnd to
 * stop further checks.
 */
using System.Linq;
using UnityEngine;

public class MainBoard : MonoBehaviour
{

	public SubBoard[] subBoards;

	/// <summary>
	/// Static, so every Cube reads the same value; null means no restriction.
	/// </summary>
	private static SubBoard activeBoard;
	
	private Player playerThatWon;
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

	public static SubBoard ActiveBoard 
	{
		get { return activeBoard; }
	}

	[RPC]
	public void TargetBoard(int currentBoardID, int targetID)
	{
		if (currentBoardID != targetID)
		{
			SubBoard currentBoard = global::PhotonView.Find(currentBoardID).GetComponent<SubBoard>();
			
			foreach (Cube cube in currentBoard.cubes)
			{
				if (!cube.Clicked)
				{
					cube.renderer.material.color = Color.white;
				}
			}
		}
		
		SubBoard targetBoard = global::PhotonView.Find(targetID).GetComponent<SubBoard>();
		
		// A full sub-board with nine cells claimed cannot be played, so the restriction is lifted
		// instead of highlighting.
		if (targetBoard.CubesClicked == 9)
		{
			activeBoard = null;
		}
		else
		{
			foreach (Cube cube in targetBoard.cubes)
			{
				if (!cube.Clicked)
				{
					cube.renderer.material.color = Color.green;
				}
			}
			activeBoard = targetBoard;
		}
	}

	[RPC]
	public void GameEnd ()
	{
		TTTPhoton.GameInProgress = false;

	}

	public void CheckForWin ()
	{
		if (TTTPhoton.GameInProgress == true)
		{
			// Indices run 0 to 8 in rows of three. The eight calls cover three rows, three columns
			// and both diagonals, and || stops at the first line that matches, so at most one
			// SetPlayerWon is sent per check.
			if (CheckThreeSubBoards(subBoards[6],subBoards[7],subBoards[8]) ||
				CheckThreeSubBoards(subBoards[3],subBoards[4],subBoards[5]) ||
				CheckThreeSubBoards(subBoards[0],subBoards[1],subBoards[2]) ||
				CheckThreeSubBoards(subBoards[0],subBoards[3],subBoards[6]) ||
				CheckThreeSubBoards(subBoards[7],subBoards[4],subBoards[1]) ||
				CheckThreeSubBoards(subBoards[8],subBoards[5],subBoards[2]) ||
				CheckThreeSubBoards(subBoards[6],subBoards[4],subBoards[2]) ||
				CheckThreeSubBoards(subBoards[8],subBoards[4],subBoards[0]))
			{
				photonView.RPC("GameEnd", PhotonTargets.All);
			}
		}
	}

	private bool CheckThreeSubBoards(SubBoard first, SubBoard second, SubBoard third)
	{
		if(first.SubBoardWinner == 0 || second.SubBoardWinner == 0 || third.SubBoardWinner == 0)
		{
			return false;
		}
		else if(first.SubBoardWinner == second.SubBoardWinner && second.SubBoardWinner == third.SubBoardWinner)
		{
			photonView.RPC ("SetPlayerWon", PhotonTargets.Others, first.SubBoardWinner);
			return true;
		}
		return false;
	}

	[RPC]
	private void SetPlayerWon(int playerID)
	{
		PhotonPlayer player = PhotonPlayer.Find(playerID);
		playerThatWon = TTTPhoton.PlayerByPhotonPlayer(player);
		Debug.Log ("Player: " + playerThatWon.PlayerName + " has won!");

	}
	
	
}
