/*
 * Moves the owning client's object on the ground plane with W, A, S and D.
 */
using UnityEngine;

[RequireComponent( typeof( PhotonView ) )]
public class MoveByKeys : Photon.MonoBehaviour
{
	public float speed = 10.0f;

    void Update()
    {

        // Opposite keys held together cancel, as each adds its own step.
        if (Input.GetKey(KeyCode.A))
        {
            // Scaling by deltaTime makes speed units per second: speed 10 with a 0.02 second frame
            // moves 0.2.
            transform.position += Vector3.left * (this.speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.D))
        {
            transform.position += Vector3.right * (this.speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.W))
        {
            transform.position += Vector3.forward * (this.speed * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S))
        {
            transform.position += Vector3.back * (this.speed * Time.deltaTime);
        }
    }

    void Start()
    {
        this.enabled = photonView.isMine;  // this script is only active on your client, not for others
    }

}
