using UnityEngine;

public class Colour : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
		// Every object carrying this component starts black when the scene begins.
		renderer.material.color = Color.black;
	}
}
