/*
 * Holds a player's name, colour and owning Photon player, and turns the colour into a numeric
 * code.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	
	private string playerName;
	private Color colour;
	private PhotonPlayer owner;

	public Player (string name, Color colour, PhotonPlayer player)
	{
		
		this.playerName = name;
		this.colour = colour;
		this.owner = player;
	}


	public string PlayerName {

		get { return playerName; }
		set { playerName = value; }
	}
	public Color Colour {

		get { return colour; }
		set { colour = value; }
	}
	public PhotonPlayer Owner {

		get { return owner; }
		set { owner = value; }
	}
	public int ColourRef
	{
		get
		{
			// Exact colour match: blue gives 1, red gives 2, any other colour -1.
			if(colour == Color.blue)
			{
				return 1;
			}
			else if (colour == Color.red)
			{
				return 2;
			}
			else return -1;
		}

	}


}
