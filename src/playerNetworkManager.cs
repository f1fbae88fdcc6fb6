/*
 * At Start, invokes the shared toggle event with true, then the local or remote one depending on
 * whether this object is the local player, so listeners can turn on per-side components;
 * DisablePlayer does the same with false.
 */
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A concrete serializable subclass so a bool UnityEvent can be set up in the Inspector.
/// </summary>
[System.Serializable]
class ToggleEvent : UnityEvent<bool>
{ }

public class playerNetworkManager : NetworkBehaviour {

    [SerializeField]
    private ToggleEvent onSharedToggle;
    [SerializeField]
    private ToggleEvent onLocalToggle;
    [SerializeField]
    private ToggleEvent onRemoteToggle;
    

	// Use this for initialization
	void Start ()
    {
        EnablePlayer();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    void DisablePlayer()
    {
        onSharedToggle.Invoke(false);
        if (isLocalPlayer)
        { onLocalToggle.Invoke(false); }
        else { onRemoteToggle.Invoke(false); }
    }
    void EnablePlayer()
    {
        onSharedToggle.Invoke(true);
        if (isLocalPlayer)
        { onLocalToggle.Invoke(true); }
        else { onRemoteToggle.Invoke(true); }
    }

  
}
