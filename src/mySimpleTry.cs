/*
 * Networked turn test. The local player whose colour matches the shared turn flag clicks, and the
 * server has every client spawn a white or black box. The owning client then asks the server to
 * flip the turn on all clients.
 */
using UnityEngine;
using UnityEngine.Networking;

public class mySimpleTry : NetworkBehaviour {
    /// <summary>
    /// Static, so every player object in a running game shares it; each Start resets it to false,
    /// giving the black side the first move.
    /// </summary>
    public static bool isWhiteTurn;
    public bool isWhite = true;
    public GameObject WhiteBox;
    public GameObject BlackBox;
    private mySimpleTryStoreData dataStorage;

    // Use this for initialization
    void Start() {
        isWhiteTurn = false;
        dataStorage = Camera.main.GetComponent<mySimpleTryStoreData>();
    }

    // Update is called once per frame
    void Update() {
        if (isLocalPlayer) {
            if(isWhite == isWhiteTurn
                && Input.GetMouseButtonDown(0)) {
                CmdServer();
            }

        }
    }

    [Command]
    void CmdServer() {
        RpcClient(isWhiteTurn);
    }
    [Command]
    void CmdchangeTurn(bool received) {
        RpcChangeTurn(!received);
    }

    [ClientRpc]
    void RpcChangeTurn(bool received) {
        isWhiteTurn = received;
    }
    [ClientRpc]
    void RpcClient(bool received) {
        if (received) {
            GameObject temp = Instantiate(WhiteBox);
            temp.name = received + " box";
            dataStorage.storeData(temp);
        } else {
            GameObject temp = Instantiate(BlackBox);
            temp.name = received + " box";
            dataStorage.storeData(temp);
        }
        if (isLocalPlayer) {
            // Only the clicking player's client asks for the flip, so the turn toggles once per
            // box.
            CmdchangeTurn(received);
        }
    }
}
