using UnityEngine;


[RequireComponent(typeof(InputToEvent))]
public class PointedAtGameObjectInfo : MonoBehaviour
{
	// this GUI is drawn next to the mouse cursor to show viewID and instantiation index/level (useful for debugging instantiation, RPC and ownership)

    #region GUI

    void OnGUI()
    {
        if (InputToEvent.goPointedAt != null)
        {
            PhotonView currentPv = InputToEvent.goPointedAt.GetPhotonView();
            // Objects without a PhotonView show no label.
            if (currentPv != null)
            {
                // GUI y runs top-down while mouse y runs bottom-up, so y is flipped using
                // Screen.height.
                GUI.Label(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 15, 300, 30),
                    string.Format("ViewID {0} InstID {1} Lvl {2} {3}",
                    currentPv.viewID,
                    currentPv.instantiationId,
                    currentPv.prefix,
                    currentPv.isSceneView?"scene":(currentPv.isMine?"mine":"owner: "+currentPv.ownerId)
                    ));
            }
        }
    }

    #endregion
}
