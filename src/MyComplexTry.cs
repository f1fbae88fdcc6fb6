/*
 * Handles one networked player's moves on a grid of named dots. The owning player whose side
 * matches the shared turn flag drags from one dot to an adjacent dot with the mouse or the first
 * touch. The chosen pair goes to the server as a command, is checked again there, and is broadcast
 * to every client. Each client records the line on the MyTryAlwaysBoard found on the main camera.
 * Only the mover's client then asks the server to create the visible line and, when no box was
 * closed, to flip the turn, which every client writes into the static isWhiteTurn.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

public class MyComplexTry : NetworkBehaviour {

    GameObject firstDot;
    GameObject secoundDot;
    MyTryAlwaysBoard dataStorage;
    /// <summary>
    /// True from pressing on a dot until the mouse is released or a different dot is reached; while
    /// it is set, Update tests the pointer every frame as the second end of a line.
    /// </summary>
    bool startSelection;
	// Use this for initialization
	void Start () {
        // Players spawned at positive x are the non-white side; the others keep the default of
        // true.
        if(gameObject.transform.position.x > 0)
        {
            isWhite = false;
        }
        // Every instance's Start resets this static flag, which all players on this client share,
        // so the non-white side takes the first move.
        isWhiteTurn = false;
        dataStorage = Camera.main.GetComponent<MyTryAlwaysBoard>();
   }
	
	// Update is called once per frame
	void Update ()
    {
        // Input is read only on the owning client, and only while this player's side equals the
        // shared turn flag.
        if (isLocalPlayer&&(isWhite==isWhiteTurn))
        {
            if (Input.GetMouseButtonDown(0))
            {
                GameObject select = SelectWithTouch();
                if (select != null && select.name.Contains("dot"))
                {
                    firstDot = select;
                    startSelection = true;
                }
            }
            if (startSelection)
            {
                // This also runs on the press frame, where the ray hits firstDot itself and the
                // name check rejects it. Reaching any other dot clears startSelection inside
                // SelectWithTouchTWo, so dragging onto a non-adjacent dot ends the selection
                // without sending a move.
                GameObject select = SelectWithTouchTWo();
                if (select != null && select.name.Contains("dot")
                    && checkForConsectiveDots(firstDot.name, select.name) && !firstDot.name.Equals(select.name))
                {
                    CmdServerGenrateLine(isWhiteTurn, firstDot.name, select.name);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                startSelection = false;
            }
            // Touch input follows the mouse path using only the first touch: Began picks the start
            // dot and Moved tests the second end.
            if (Input.touchCount > 0)
            {
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Began:
                        {
                            GameObject select = SelectWithTouchForMobile();
                            if (select != null && select.name.Contains("dot"))
                            {
                                firstDot = select;
                                startSelection = true;
                            }

                        }
                        break;
                    case TouchPhase.Moved:
                        {
                            if (startSelection)
                            {
                                GameObject select = SelectWithTouchTWoForMobile();
                                if (select != null && select.name.Contains("dot") && checkForConsectiveDots(firstDot.name, select.name)
                                    && !firstDot.name.Equals(select.name))
                                {

                                    CmdServerGenrateLine(isWhiteTurn, firstDot.name, select.name);
                                }
                            }
                        }
                        break;
                }
            }
        }
        
	}
    /// <summary>
    /// Reads grid coordinates from a name made of a word, a space and X-Y, so "dot 3-4" gives x 3
    /// and y 4. Returns false for a null name, a missing space or dash, or a part that is not a
    /// number.
    /// </summary>
    bool TryParseDot(string dotName, out int x, out int y)
    {
        x = 0;
        y = 0;
        if (dotName == null)
        {
            return false;
        }
        string[] parts = dotName.Split(' ');
        if (parts.Length < 2)
        {
            return false;
        }
        string[] coords = parts[1].Split('-');
        return coords.Length >= 2 && int.TryParse(coords[0], out x) && int.TryParse(coords[1], out y);
    }
    /// <summary>
    /// Accepts two dots that differ by exactly one step on one axis and match on the other. "dot
    /// 2-3" with "dot 3-3" has an x difference of -1 and equal y, so it returns true; "dot 2-3"
    /// with "dot 3-4" is diagonal, so it returns false. Names that cannot be parsed also fail.
    /// </summary>
    bool checkForConsectiveDots(string first, string secound)
    {
        int x1, y1, x2, y2;
        if (!TryParseDot(first, out x1, out y1) || !TryParseDot(secound, out x2, out y2))
        {
            return false;
        }
        if(((x1 - x2) == 1 || (x1 - x2) == -1) && y1 == y2)
        {
            return true ;
        }
        else if(((y1 - y2) == 1 || (y1 - y2) == -1) && x1 == x2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    GameObject SelectWithTouchForMobile()
    {
        Vector2 touchpoint = new Vector2(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x, Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y);
        // A zero direction with zero distance turns the raycast into a point test, so it hits only
        // a Collider2D lying under the touch.
        RaycastHit2D hit = Physics2D.Raycast(touchpoint, Vector2.zero, 0);
        if (hit)
        {
            return hit.transform.gameObject;
        }
        return null;
    }
    /// <summary>
    /// Called only while startSelection is set, so firstDot is already assigned.
    /// </summary>
    GameObject SelectWithTouchTWoForMobile()
    {
        Vector2 touchpoint = new Vector2(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x, Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y);
        RaycastHit2D hit = Physics2D.Raycast(touchpoint, Vector2.zero, 0);
        if (hit)
        {
            Debug.Log(hit.transform.name);
            if (hit.transform.name.Contains("dot") && !firstDot.name.Equals(hit.transform.name))
            {
                // Ends the drag as soon as any other dot is reached, before Update checks
                // adjacency.
                startSelection = false;
            }
            return hit.transform.gameObject;
        }
        return null;
    }
    GameObject SelectWithTouch()
    {
        Vector2 touchpoint = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        RaycastHit2D hit = Physics2D.Raycast(touchpoint, Vector2.zero, 0);
        if (hit)
        {
            return hit.transform.gameObject;
        }
        return null;
    }
    GameObject SelectWithTouchTWo()
    {
        Vector2 touchpoint = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        RaycastHit2D hit = Physics2D.Raycast(touchpoint, Vector2.zero, 0);
        if (hit)
        {
            if (hit.transform.name.Contains("dot") && !firstDot.name.Equals(hit.transform.name))
            {
                startSelection = false;
            }
            return hit.transform.gameObject;
        }

        return null;
    }
    /// <summary>
    /// Runs on the server. It repeats the client's checks, adds a check that both dots exist in the
    /// server's scene, and silently drops the move if any check fails; a move that passes is
    /// broadcast to all clients.
    /// </summary>
    [Command]
    void CmdServerGenrateLine(bool received,string firstName,string secoundName)
    {
        if (firstName == null || secoundName == null
            || !firstName.Contains("dot") || !secoundName.Contains("dot")
            || firstName.Equals(secoundName)
            || !checkForConsectiveDots(firstName, secoundName)
            || GameObject.Find(firstName) == null || GameObject.Find(secoundName) == null)
        {
            return;
        }
        RpcClientGenrateLine(received, firstName, secoundName);
    }
    /// <summary>
    /// Runs on every client's copy of the mover's player object. The board is looked up again if
    /// the field is still null, and a line already on this client's board is ignored.
    /// </summary>
    [ClientRpc]
    void RpcClientGenrateLine(bool received, string firstName, string secoundName)
    {
        if(dataStorage == null)
        {
            dataStorage = Camera.main.GetComponent<MyTryAlwaysBoard>();
        }
        if (!firstName.Equals(secoundName)
            && !dataStorage.MakeLineOrNo(firstName, secoundName))
        {
            // World positions, not grid coordinates, decide the direction. Differing x gives a
            // horizontal line at the midpoint x and the first dot's y, so dots at x 1 and 2 give x
            // 1.5; otherwise the line is vertical, at the first dot's x and the midpoint y.
            Vector3 firstDotPosition = GameObject.Find(firstName).transform.position;
            Vector3 secoundDotPosition = GameObject.Find(secoundName).transform.position;
            if (firstDotPosition.x != secoundDotPosition.x)
            {
                // Only the mover's client sends this command; if every client sent it, each client
                // would create one line per client.
                if (isLocalPlayer)
                {
                    CmdServerInstantiateLine("horizontal", (firstDotPosition.x + secoundDotPosition.x) / 2, firstDotPosition.y);
                }
                // Every client records the line and scans for boxes itself, so box markers and
                // scores are built on each client from the same order of moves.
                dataStorage.CallMakeLine(firstName, secoundName);
                // CheckForAllBoxes returns true when no box was closed; only then does the mover
                // pass the turn, so closing a box keeps the turn.
                if (dataStorage.CheckForAllBoxes() && isLocalPlayer)
                {
                    CmdchangeTurn(isWhiteTurn);
                }
            }
            else
            {
                if (isLocalPlayer)
                {
                    CmdServerInstantiateLine("vertical", firstDotPosition.x, (firstDotPosition.y + secoundDotPosition.y) / 2);
                }
                dataStorage.CallMakeLine(firstName, secoundName);
                if (dataStorage.CheckForAllBoxes() && isLocalPlayer)
                {
                    CmdchangeTurn(isWhiteTurn);
                }
            }
        }
    }
    /// <summary>
    /// Flips the value the client sent: a current flag of false sends true to every client, which
    /// lets players with isWhite true take input.
    /// </summary>
    [Command]
    void CmdchangeTurn(bool received)
    {
        RpcChangeTurn(!received);
    }
    [ClientRpc]
    void RpcChangeTurn(bool received)
    {
        // Sets the static flag that every player object on that client shares.
        isWhiteTurn = received;
    }
    [Command]
    void CmdServerInstantiateLine(string name,float x,float y)
    {
        RpcClientsInstantiateLine(name, x, y);
    }
    [ClientRpc]
    void RpcClientsInstantiateLine(string line, float x, float y)
    {
       
            // The colour comes from isWhiteTurn at the moment this RPC runs on each client. The
            // white side gets verticalLine and horizontalLine, the other side gets the Red
            // prefabs, and every variant uses horizontalLine's rotation and a z of 3. Instantiate
            // creates only a local object on each client.
            if (isWhiteTurn)
            {
                if (line.Equals("vertical"))
                {
                    
                    Instantiate(verticalLine, new Vector3(x, y, 3), horizontalLine.transform.rotation);
                }
                else
                {
                    Instantiate(horizontalLine, new Vector3(x, y, 3), horizontalLine.transform.rotation);
                }
            }
            else
            {
                if (line.Equals("vertical"))
                {

                    Instantiate(RedverticalLine, new Vector3(x, y, 3), horizontalLine.transform.rotation);
                }
                else
                {
                    Instantiate(RedhorizontalLine, new Vector3(x, y, 3), horizontalLine.transform.rotation);
                }
            }
        
    }
    public bool isWhite = true;
    /// <summary>
    /// Static, so all player objects in one process share a single turn flag, which
    /// MyTryAlwaysBoard also reads to choose box colours. Clients stay in step only through
    /// RpcChangeTurn.
    /// </summary>
    public static bool isWhiteTurn;
    public GameObject verticalLine;
    public GameObject horizontalLine;
    public GameObject RedverticalLine;
    public GameObject RedhorizontalLine;
}
