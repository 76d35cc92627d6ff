using UnityEngine;


[RequireComponent(typeof(PhotonView))]
public class ManualPhotonViewAllocator : MonoBehaviour
{
	public GameObject Prefab;

    public void AllocateManualPhotonView()
    {
        PhotonView photonView = this.gameObject.GetPhotonView();
        if (photonView == null)
        {
            // the gameObject calling this method needs to have a PhotonView!
            Debug.LogError("Can't do manual instantiation without PhotonView component.");
            return;  
        }

        // The ID is reserved once here and passed in the RPC, so every client gives its copy the
        // same view ID.
        int reservedViewId = PhotonNetwork.AllocateViewID();

        // Buffered, so players who join later also create the object with this ID.
        photonView.RPC("InstantiateRpc", PhotonTargets.AllBuffered, reservedViewId);
    }

    [RPC]
    public void InstantiateRpc(int viewID)
    {
        // spawn above the position the input hit
        Vector3 spawnPos = InputToEvent.inputHitPos + new Vector3(0,5,0);

        GameObject instance = Instantiate(this.Prefab, spawnPos, Quaternion.identity) as GameObject;

        // Photon routes RPCs by view ID, so this must match on every client.
        instance.GetPhotonView().viewID = viewID;

        OnClickDestroy ocd = instance.GetComponent<OnClickDestroy>();
        ocd.DestroyByRpc = true;    // only the owner of an object can PhotonNetwork.Destroy() it. we don't wanna Destroy it anyways, we send an RPC that destroys it on all clients
    }
}
