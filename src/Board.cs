/*
 * Runs a two-player dots-and-boxes round. The player drags between adjacent dots to add a segment,
 * finished squares are claimed and scored, and turns alternate. Dots are found by 2D raycasts and
 * identified only by their names, whose second space-separated token is parsed as X-Y grid
 * indices. Drawn segments live in the Hlines and VLines flag arrays and claimed cells in boxs.
 * Spawned claim markers and their owners go in allGenratedBoxes, so power-ups can later destroy or
 * take them. Start must run before Update because it allocates those arrays; each accepted segment
 * runs makeLine, then CheckForAllBoxes, which decides whether the turn passes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Board : MonoBehaviour {
    /// <summary>
    /// The side whose move it is; it picks the colour of new segments and markers and receives the
    /// points for squares it closes.
    /// </summary>
    public Players player;
    private int blueScore;
    private int redScore;
    public Text blueText;
    public Text RedText;
    public Image blueImage;
    public Image RedImage;
    public GameObject verticalLine;
    public GameObject horizontalLine;
    public GameObject RedverticalLine;
    public GameObject RedhorizontalLine;
    /// <summary>
    /// True from a press on a dot until the drag reaches another dot or the button is released;
    /// while it is set, Update tests the dot under the pointer each frame.
    /// </summary>
    private bool startSelection = false;
    private GameObject firstDot;
    private GameObject secoundDot;
    public GameObject BoxBluePlayer;
    public GameObject BoxRedPlayer;
    /// <summary>
    /// Used only for its 9 by 7 size, which fixes the dimensions of the other arrays.
    /// </summary>
    private Transform[,] points;
    /// <summary>
    /// Hlines[x, y] marks the segment between dots x-y and x-(y+1), that is, two dots that share X;
    /// sized 9 by 6.
    /// </summary>
    private bool[,] Hlines;
    /// <summary>
    /// VLines[x, y] marks the segment between dots x-y and (x+1)-y; sized 8 by 7.
    /// </summary>
    private bool[,] VLines;
    /// <summary>
    /// One flag per cell, 8 by 6. Once set, CheckForAllBoxes skips the cell, so a square scores
    /// only once even if its marker is later destroyed.
    /// </summary>
    private bool[,] boxs;
    public GameObject boxExploiteBlue;
    public GameObject boxExploitRed;
    /// <summary>
    /// Marker objects with their owners, in creation order; the power-up helpers pick victims from
    /// it by index.
    /// </summary>
    private List<MyBoxDataType> allGenratedBoxes;
   
    /// <summary>
    /// Toggles the player field whatever p is. It then dims the now-idle side's image to half alpha
    /// and half scale and restores the active side's image to full.
    /// </summary>
    public void SwitchPlayer(Players p) {
        if (player == Players.Blue) {
            player = Players.Red;
            Color temp = blueImage.color;
            temp.a = 0.5f;
            blueImage.color = temp;
            temp = RedImage.color;
            temp.a = 1.0f;
            RedImage.color = temp;
            blueImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            RedImage.transform.localScale = new Vector3(1, 1, 1);
           
        } else {
            player = Players.Blue;
            Color temp = RedImage.color;
            temp.a = 0.5f;
            RedImage.color = temp;
            temp = blueImage.color;
            temp.a = 1.0f;
            blueImage.color = temp;
            RedImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            blueImage.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Adds the fixed 5 points for a square to p's total and shows the new total; any value other
    /// than Blue counts as Red.
    /// </summary>
    public void AddScore(Players p) {
        if ( p == Players.Blue) {
            blueScore += 5;
            blueText.text = string.Empty + blueScore;
        } else {
            redScore += 5;
            RedText.text = string.Empty + redScore;
        }
    }
    /// <summary>
    /// Same as above with an amount the caller gives, which is negative when a square is lost.
    /// </summary>
    public void AddScore(Players p, int points) {
        if (p == Players.Blue) {
            blueScore += points;
            blueText.text = string.Empty + blueScore;
        } else {
            redScore += points;
            RedText.text = string.Empty + redScore;
        }
    }

    // Use this for initialization
    void Start() {
        // Setting Red and then toggling leaves Blue to move first, with the icons already styled
        // for Blue.
        player = Players.Red;
        SwitchPlayer(player);

        points = new Transform[9, 7];
        Hlines = new bool[points.GetLength(0), points.GetLength(1) - 1];
        VLines = new bool[points.GetLength(0) - 1, points.GetLength(1)];
        // Each axis has one fewer cell than dots, giving 8 by 6 cells.
        boxs = new bool[points.GetLength(0) - 1, points.GetLength(1) - 1];
        allGenratedBoxes = new List<MyBoxDataType>();
    }

    // Update is called once per frame
    void Update() {
        // Mouse path: a press on an object whose name contains "dot" starts a drag from it.
        if (Input.GetMouseButtonDown(0)) {
            GameObject getTouch = SelectWithTouch();
            if (getTouch != null && getTouch.name.Contains("dot")) {
                firstDot = getTouch;
                startSelection = true;
            }
        }

        // While dragging, reaching an adjacent dot draws the segment. This can run in the same
        // frame as the press, when the only hit is firstDot itself and the adjacency test fails.
        if (startSelection) {
            GameObject getTouch = SelectWithTouchTWo();
            if (getTouch != null && getTouch.name.Contains("dot") && checkForConsectiveDots(firstDot.name, getTouch.name)) {
                GenrateLine(firstDot, getTouch);

            }
        }
        // Releasing the button drops a drag that never reached a second dot.
        if (Input.GetMouseButtonUp(0)) {
            startSelection = false;
        }
        // The touch path mirrors the mouse path and uses only the first touch: Began picks the
        // start dot and Moved tests the dot under the finger.
        if (Input.touchCount > 0) {
            switch (Input.GetTouch(0).phase) {
                case TouchPhase.Began:
                    GameObject getTouch = SelectWithTouchForMobile();
                    if (getTouch != null && getTouch.name.Contains("dot")) {
                        firstDot = getTouch;
                        startSelection = true;
                    }
                    break;
                case TouchPhase.Moved:
                    if (startSelection) {
                        GameObject temp = SelectWithTouchTWoForMobile();
                        if (temp != null && temp.name.Contains("dot") && checkForConsectiveDots(firstDot.name, temp.name)) {
                            GenrateLine(firstDot, temp);

                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Accepts only grid neighbours one step apart on exactly one axis. Dot 2-3 with dot 3-3
    /// passes; dot 2-3 with dot 3-4, and dot 2-3 with itself, fail. A name without a space or
    /// without integer X-Y throws.
    /// </summary>
    private bool checkForConsectiveDots(string first, string secound) {
        string[] XYfirst = first.Split(' ')[1].Split('-');
        string[] XYsecound = secound.Split(' ')[1].Split('-');
        int posOneX = int.Parse(XYfirst[0]);
        int posOneY = int.Parse(XYfirst[1]);
        int posTwoX = int.Parse(XYsecound[0]);
        int posTwoY = int.Parse(XYsecound[1]);
        if ((((posOneX - posTwoX) == 1) || ((posOneX - posTwoX) == -1)) && (posOneY == posTwoY)) {
            return true;
        } else if ((((posOneY - posTwoY) == 1) || ((posOneY - posTwoY) == -1)) && (posOneX == posTwoX)) {
            return true;
        }
        return false;
    }

    private GameObject SelectWithTouchForMobile() {
        Vector2 touchPosS = new Vector2(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x, Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y);

        // A zero direction and zero distance turn the raycast into a point test, which returns the
        // collider under the finger if there is one.
        RaycastHit2D hitButtonOne = Physics2D.Raycast(touchPosS, Vector2.zero, 0f);
        if (hitButtonOne) {
            return hitButtonOne.transform.gameObject;
        }
        return null;
    }
    private GameObject SelectWithTouchTWoForMobile() {
        Vector2 touchPosS = new Vector2(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x, Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y);

        RaycastHit2D hitButtonOne = Physics2D.Raycast(touchPosS, Vector2.zero, 0f);
        if (hitButtonOne) {
            Debug.Log(hitButtonOne.transform.name);
            // Touching any dot other than firstDot ends the drag, even one that is not adjacent,
            // so each drag makes at most one segment attempt.
            if (hitButtonOne.transform.name.Contains("dot") && !firstDot.name.Equals(hitButtonOne.transform.name)) {
                startSelection = false;
            }
            return hitButtonOne.transform.gameObject;
        }
        return null;
    }

    private GameObject SelectWithTouch() {
        Vector2 touchPosS = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);

        RaycastHit2D hitButtonOne = Physics2D.Raycast(touchPosS, Vector2.zero, 0f);
        if (hitButtonOne) {
            return hitButtonOne.transform.gameObject;
        }
        return null;
    }
    /// <summary>
    /// Mouse version of SelectWithTouchTWoForMobile, with the same rule that crossing any other dot
    /// ends the drag.
    /// </summary>
    private GameObject SelectWithTouchTWo() {
        Vector2 touchPosS = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);

        RaycastHit2D hitButtonOne = Physics2D.Raycast(touchPosS, Vector2.zero, 0f);
        if (hitButtonOne) {
            if (hitButtonOne.transform.name.Contains("dot") && !firstDot.name.Equals(hitButtonOne.transform.name)) {
                startSelection = false;
            }
            return hitButtonOne.transform.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Draws nothing when the two dots are the same or the segment already exists. The prefab is
    /// chosen by world position: a different x gives a horizontal piece at the midpoint, otherwise
    /// a vertical one. CallMakeLine then records the grid flag.
    /// </summary>
    private void GenrateLine(GameObject first, GameObject secound) {
        if (!first.name.Equals(secound.name) && !MakeLineOrNo(first.name, secound.name)) {
            if (first.transform.position.x != secound.transform.position.x) {
                InstantiateLine("horizontal", (first.transform.position.x + secound.transform.position.x) / 2, first.transform.position.y);
                CallMakeLine(first.name, secound.name);
            } else {
                InstantiateLine("vertical", first.transform.position.x, (first.transform.position.y + secound.transform.position.y) / 2);
                CallMakeLine(first.name, secound.name);
            }
        }
    }
    public void CallMakeLine(string first, string secound) {
        string[] XYfirst = first.Split(' ')[1].Split('-');
        string[] XYsecound = secound.Split(' ')[1].Split('-');
        makeLine(int.Parse(XYfirst[0]), int.Parse(XYfirst[1]), int.Parse(XYsecound[0]), int.Parse(XYsecound[1]));
    }
    /// <summary>
    /// Records a segment at the larger index minus one on the axis that differs. Dots 2-3 and 2-4
    /// set Hlines[2, 3]; dots 4-1 and 3-1 set VLines[3, 1]; identical dots set nothing. Every call
    /// ends by scanning for finished squares.
    /// </summary>
    public void makeLine(int XpointOne, int YpointOne, int XpointTwo, int YpointTwo) {
        if (XpointOne == XpointTwo) {
            if (YpointOne > YpointTwo) {
                Hlines[XpointOne, YpointOne - 1] = true;
            } else if (YpointOne < YpointTwo) {
                Hlines[XpointOne, YpointTwo - 1] = true;
            }
        } else {
            if (XpointOne > XpointTwo) {
                VLines[XpointOne - 1, YpointOne] = true;
            } else if (XpointOne < XpointTwo) {
                VLines[XpointTwo - 1, YpointOne] = true;
            }
        }
        CheckForAllBoxes();
    }



    public bool MakeLineOrNo(string first, string secound) {
        string[] XYfirst = first.Split(' ')[1].Split('-');
        string[] XYsecound = secound.Split(' ')[1].Split('-');
        return IsAlreadyHaveLine(int.Parse(XYfirst[0]), int.Parse(XYfirst[1]), int.Parse(XYsecound[0]), int.Parse(XYsecound[1]));
    }


    /// <summary>
    /// Reads the flag makeLine would set. Identical coordinates return true, so a zero-length
    /// segment counts as existing and is never drawn.
    /// </summary>
    public bool IsAlreadyHaveLine(int XpointOne, int YpointOne, int XpointTwo, int YpointTwo) {
        if (XpointOne == XpointTwo) {
            if (YpointOne > YpointTwo) {
                return Hlines[XpointOne, YpointOne - 1];
            } else if (YpointOne < YpointTwo) {
                return Hlines[XpointOne, YpointTwo - 1];
            }
        } else {
            if (XpointOne > XpointTwo) {
                return VLines[XpointOne - 1, YpointOne];
            } else if (XpointOne < XpointTwo) {
                return VLines[XpointTwo - 1, YpointOne];
            }
        }
        return true;
    }

    /// <summary>
    /// Picks the prefab by player colour and orientation and places it at z 3. Its rotation always
    /// comes from horizontalLine.
    /// </summary>
    private void InstantiateLine(string line, float x, float y) {
        Debug.Log(" Player " + player);
        if (player == Players.Blue) {
            if (line.Equals("vertical")) {
                Instantiate(verticalLine, new Vector3(x, y, 3), horizontalLine.transform.rotation);

            } else {
                Instantiate(horizontalLine, new Vector3(x, y, 3), horizontalLine.transform.rotation);
            }
        } else {
            if (line.Equals("vertical")) {
                Instantiate(RedverticalLine, new Vector3(x, y, 3), horizontalLine.transform.rotation);

            } else {
                Instantiate(RedhorizontalLine, new Vector3(x, y, 3), horizontalLine.transform.rotation);
            }

        }
    }

    /// <summary>
    /// Cell x,y, spanning dots x-y to (x+1)-(y+1), is closed when all four sides are set: Hlines at
    /// x and x+1, and VLines at y and y+1.
    /// </summary>
    public bool checkForBox(int XofBox, int YofBox) {
        if (Hlines[XofBox, YofBox] && Hlines[XofBox + 1, YofBox] && VLines[XofBox, YofBox] && VLines[XofBox, YofBox + 1]) {

            return true;
        }
        return false;
    }

    public void CheckForAllBoxes() {
        // Stays true only if this scan closes no new square, so closing one or more squares keeps
        // the same player on move.
        bool switchPlayer = true;
        // Scans every cell, not just the ones beside the new segment, and relies on boxs to avoid
        // scoring a cell twice; one segment can close two cells and score both.
        for (int x = 0; x < boxs.GetLength(0); x++)
            for (int y = 0; y < boxs.GetLength(1); y++)
                if (!boxs[x, y] && checkForBox(x, y)) {
                    boxs[x, y] = true;
                    switchPlayer = false;

                    Debug.Log("Box number " + x + " " + y);
                    // Looks up the cell's opposite corner dots by name so the marker can be
                    // centred between them.
                    GameObject one = GameObject.Find("dot " + x + "-" + y);
                    GameObject two = GameObject.Find("dot " + (x + 1) + "-" + (y + 1));

                    if (player == Players.Blue) {
                        GameObject temp = Instantiate(BoxBluePlayer, new Vector3((one.transform.position.x + two.transform.position.x) / 2, (one.transform.position.y + two.transform.position.y) / 2, one.transform.position.z), BoxBluePlayer.transform.rotation);
                        allGenratedBoxes.Add(new MyBoxDataType(temp,player));
                    } else {
                        GameObject temp = Instantiate(BoxRedPlayer, new Vector3((one.transform.position.x + two.transform.position.x) / 2, (one.transform.position.y + two.transform.position.y) / 2, one.transform.position.z), BoxRedPlayer.transform.rotation);
                        allGenratedBoxes.Add(new MyBoxDataType(temp, player));
                    }

                    // Base 5 points per square, before any power-up effect.
                    AddScore(player);
                    // PowerUpHandler gives the cell's power-up kind, or null when it has none. The
                    // power-up object is destroyed, then the kind picks the effect: three adds 3
                    // more points (8 in all), dynamite removes an opponent marker, and dugout,
                    // clock and dizzy each take one over.
                    if (PowerUpHandler.alreadyUsedCoordinates(x, y) != null) {
                        PowerUpHandler.DestroyPowerUp(x, y);
                        if (PowerUpHandler.alreadyUsedCoordinates(x, y).Equals("three")) {
                            AddScore(player, 3);
                        } else if (PowerUpHandler.alreadyUsedCoordinates(x, y).Equals("dynamite")) {
                            DestroyOpponentRandomBox(player);
                            continue;
                        } else if (PowerUpHandler.alreadyUsedCoordinates(x, y).Equals("dugout")) {
                            GiveOpponentRandomBox(player);
                            continue;
                        } else if (PowerUpHandler.alreadyUsedCoordinates(x, y).Equals("clock")) {
                            GiveOpponentRandomBox(player);
                            continue;
                        } else if (PowerUpHandler.alreadyUsedCoordinates(x, y).Equals("dizzy")) {
                            GiveOpponentRandomBox(player);
                            continue;
                        }
                    }

                }
        // The turn passes only after the whole scan, so every marker spawned in it keeps the
        // colour of the player who closed it.
        if (switchPlayer) {
            SwitchPlayer(player);
        }
    }


    /// <summary>
    /// Counts the drawn sides of cell x,y, from 0 to 4, using the same four flags as checkForBox.
    /// </summary>
    public int getEdgeCountOfBox(int XofBox, int YofBox) {
        int lineCount = 0;
        if (Hlines[XofBox, YofBox]) {
            lineCount++;
        }
        if (Hlines[XofBox + 1, YofBox]) {
            lineCount++;
        }
        if (VLines[XofBox, YofBox]) {
            lineCount++;
        }
        if (VLines[XofBox, YofBox + 1]) {
            lineCount++;
        }

        return lineCount;
    }

    /// <summary>
    /// Picks at random among markers not owned by player (Random.Range with int bounds excludes the
    /// upper one). It shows an explosion in the victim's colour, takes 5 points from the owner and
    /// deletes the marker. Nothing happens when there are no opponent markers, and boxs keeps the
    /// cell closed.
    /// </summary>
    private void DestroyOpponentRandomBox(Players player) {
        List<int> opponentIndex = new List<int>();
        for (int i = 0; i < allGenratedBoxes.Count; i++) {
            if (allGenratedBoxes[i].player != player) {
                opponentIndex.Add(i);
            }
        }
        if (opponentIndex.Count > 0) {
            int random = Random.Range(0, opponentIndex.Count);
            if (player == Players.Red) {
                Instantiate(boxExploiteBlue, allGenratedBoxes[opponentIndex[random]].box.transform.position, boxExploiteBlue.transform.rotation);
            } else {
                Instantiate(boxExploitRed, allGenratedBoxes[opponentIndex[random]].box.transform.position, boxExploitRed.transform.rotation);
            }
            AddScore(allGenratedBoxes[opponentIndex[random]].player, -5);
            Destroy(allGenratedBoxes[opponentIndex[random]].box);
            allGenratedBoxes.RemoveAt(opponentIndex[random]);
        }
    }
    
    /// <summary>
    /// Turns one random opponent marker over to player: it spawns player's marker at the same
    /// position, gives player 5 points and takes 5 from the owner, a 10-point swing. Does nothing
    /// when the opponent has no markers.
    /// </summary>
    private void GiveOpponentRandomBox(Players player) {
        List<int> opponentIndex = new List<int>();
        for (int i = 0; i < allGenratedBoxes.Count; i++) {
            if (allGenratedBoxes[i].player != player) {
                opponentIndex.Add(i);
            }
        }
        if (opponentIndex.Count > 0) {
            int random = Random.Range(0, opponentIndex.Count);
            if (player == Players.Blue) {
               GameObject temp= Instantiate(BoxBluePlayer, allGenratedBoxes[opponentIndex[random]].box.transform.position, BoxBluePlayer.transform.rotation);
                // Appending before RemoveAt keeps opponentIndex valid, since adding at the end
                // does not shift earlier indices.
                allGenratedBoxes.Add(new MyBoxDataType(temp,player));
            } else {
                GameObject temp=  Instantiate(BoxRedPlayer, allGenratedBoxes[opponentIndex[random]].box.transform.position, BoxRedPlayer.transform.rotation);
                allGenratedBoxes.Add(new MyBoxDataType(temp, player));
            }
            AddScore(player, 5);
            AddScore(allGenratedBoxes[opponentIndex[random]].player, -5);
            Destroy(allGenratedBoxes[opponentIndex[random]].box);
            allGenratedBoxes.RemoveAt(opponentIndex[random]);
        }
    }
}
