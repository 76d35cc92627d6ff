using UnityEngine;


public class OnClickLoadSomething : MonoBehaviour
{
    public enum ResourceTypeOption : byte { Scene, Web }  // type of a supported resource

	public ResourceTypeOption ResourceTypeToLoad; // type to load
	public string ResourceToLoad;  // url or scene name to load

    public void OnClick()  // used via events by the GUI button: public method that executes the logic
    {
        // Any other enum value does nothing.
        switch (this.ResourceTypeToLoad)
        {
            case ResourceTypeOption.Scene:
                // The scene must be in the build settings to load by name.
                Application.LoadLevel(this.ResourceToLoad);
                break;
            case ResourceTypeOption.Web:
                Application.OpenURL(this.ResourceToLoad);
                break;
        }
    }
}
