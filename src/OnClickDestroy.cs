using UnityEngine;


// this ensures that only this object with PhotonView component can have this script.
// It would make no sense to have this script on an object without PhotonView.
[RequireComponent(typeof(PhotonView))]
public class OnClickDestroy : Photon.MonoBehaviour
{
	public bool DestroyByRpc;  // if false, this component simple calls PhotonNetwork.Destroy(gameObject) OnClick

	void OnClick()
    {
        if (!this.DestroyByRpc)
        {
            PhotonNetwork.Destroy(gameObject);
        }
        else
        {
            // Buffered, so clients joining later also remove the object.
            photonView.RPC("DestroyRpc", PhotonTargets.AllBuffered);
        }
    }

    [RPC]
    public void DestroyRpc()
    {
        Destroy(this.gameObject);
        // Frees the ID so it can be allocated again; this pairs with AllocateViewID.
        PhotonNetwork.UnAllocateViewID(photonView.viewID);
    }
}
