/*
 * Runs a dots-and-boxes match between a human side (Red, driven by mouse or touch in Update) and a
 * bot side (Blue, driven by a delayed coroutine) on a 9 by 7 lattice of dot objects found by names
 * of the form "dot X-Y". Every move from either side ends in GenrateLine, which draws a line
 * prefab, records the edge in Hlines or VLines and then runs CheckForAllBoxes. That scan claims
 * each newly closed box, scores it, applies any power-up registered at its cell, and passes the
 * turn only when nothing closed. Claimed boxes are kept with their owner in allGenratedBoxes,
 * which the box counts, level checks, end-of-game badges and the dynamite and dugout effects read.
 * Level progress and retries live in static settings fields, and scores in PlayerPrefs, so they
 * survive the scene reloads used to restart or advance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayWithBot : MonoBehaviour
{

    /// <summary>
    /// Whose turn it is: Red is the human side and Blue the bot. Line colour, box ownership,
    /// scoring and power-up effects are all applied for this side.
    /// </summary>
    public Players player;

    
    /// <summary>
    /// Each claimed box adds 5 and power-ups add or remove more; each change is copied to blueText
    /// or RedText.
    /// </summary>
    private int blueScore;
    private int redScore;
    public Text blueText;
    public Text RedText;
    public Image blueImage;
    public Image RedImage;
    public Sprite botSimple;
    public Sprite botCircle;
    public Sprite playerSimple;
    public Sprite playerCircle;
    public Image bluePlayerName;
    public Image redPlayerName;
    public Sprite blueName;
    public Sprite blueOYeah;
    public Sprite redName;
    public Sprite redHehe;

    public Text levelText;

    public GameObject verticalLine;
    public GameObject horizontalLine;
    public GameObject RedverticalLine;
    public GameObject RedhorizontalLine;
    /// <summary>
    /// Starts true and is only ever cleared, by levelChecker, when Blue passes the level's box
    /// threshold while Red is still at or below it; while it is false, BadgesHandleForLossAndDraw
    /// cannot award a win.
    /// </summary>
    private bool NotfirstBoxes = true;
    /// <summary>
    /// True from pressing on a dot until release or until the pointer reaches a different dot, so
    /// one press draws at most one line.
    /// </summary>
    private bool startSelection;
    /// <summary>
    /// Cleared only by stopTakingInput; after that Update ignores both human input and bot turns
    /// for the rest of the scene.
    /// </summary>
    private bool TakeInput = true;
    /// <summary>
    /// Toggled by pause and play; like TakeInput it gates all of Update without touching
    /// Time.timeScale.
    /// </summary>
    private bool notPasued= true;

    /// <summary>
    /// Dot under the pointer when the current drag began; randomDotConnect also uses it as the
    /// dizzy ball's start position.
    /// </summary>
    private GameObject firstDot;
    private GameObject secoundDot;

    public GameObject BoxBluePlayer;
    public GameObject BoxRedPlayer;

    public RectTransform winningPanel;
    public RectTransform LossPanel;
    public RectTransform drawPanel;
    public RectTransform badgesPanel;
    public Image baj1;
    public Image baj2;
    public Image baj3;
    public Image baj4;
    public Image baj5;

    public Text levelTextShown;
    public Text winningPanelLevelText;
    public Text highScoreTet;
    /// <summary>
    /// Only its dimensions are read, to size the edge and box arrays: 9 by 7 dots give a 9x6
    /// Hlines, an 8x7 VLines and 8x6 boxes.
    /// </summary>
    private Transform[,] points;
    /// <summary>
    /// Hlines[x, y] is the edge between dots x-y and x-(y+1), the two dots sharing their first
    /// index.
    /// </summary>
    private bool[,] Hlines;
    /// <summary>
    /// VLines[x, y] is the edge between dots x-y and (x+1)-y.
    /// </summary>
    private bool[,] VLines;
    /// <summary>
    /// boxs[x, y] turns true once the cell with corners x-y and (x+1)-(y+1) is claimed, so
    /// CheckForAllBoxes scores it only once.
    /// </summary>
    private bool[,] boxs;
    public GameObject boxExploiteBlue;
    public GameObject boxExploitRed;
    /// <summary>
    /// Claimed box objects with their owners; stolen or exploded boxes are removed, so counts
    /// reflect current ownership.
    /// </summary>
    private List<MyBoxDataType> allGenratedBoxes;

    /// <summary>
    /// When set, the next SwitchPlayer call during Blue's turn is absorbed and Blue moves again;
    /// skipTurnForRed does the same for Red.
    /// </summary>
    private bool skipTurn;
    private bool skipTurnForRed;
    private bool dynamiteAllBlueBox;
    private bool dynamiteAllRedBox;
    /// <summary>
    /// Dugout steals that found no opponent box to take; each one is paid out the next time the
    /// opponent claims a box in CheckForAllBoxes.
    /// </summary>
    private int BlueDugOutIfBoxNotAvailable;
    private int RedDugOutIfBoxNotAvailable;

    /// <summary>
    /// Lets Update start only one bot coroutine per bot move; cleared when the coroutine starts and
    /// set again at the end of each CheckForAllBoxes.
    /// </summary>
    private bool flagForWait =true;
    public RectTransform noMoreRetry;

    public GameObject dizzyBall;
    public Transform redDizzyDetection;
    public Transform blueDizzyDetection;
    public GameObject dizzySoundeffect;

    /// <summary>
    /// Decides from the player field, not the argument: dims the side that just moved to half alpha
    /// and restores the other to full. If that side's skip flag is set, the flag is consumed and
    /// the same side keeps the turn with no visual change.
    /// </summary>
    public void SwitchPlayer(Players p)
    {

        if (player == Players.Blue)
        {
            if (!skipTurn)
            {
                player = Players.Red;


                Color tempImage = blueImage.color;
                tempImage.a = .5f;
                blueImage.color = tempImage;
                tempImage = RedImage.color;
                tempImage.a = 1f;
                RedImage.color = tempImage;

            }
            else
            {
                skipTurn = false;
            }
        }
        else
        {
            if (!skipTurnForRed)
            {
                player = Players.Blue;
                Color tempImage = RedImage.color;
                tempImage.a = .5f;
                RedImage.color = tempImage;
                tempImage = blueImage.color;
                tempImage.a = 1f;
                blueImage.color = tempImage;
            }
            else
            {
                skipTurnForRed = false;
            }

        }

    }

    /// <summary>
    /// Standard award for one claimed box; the overload below adds any other amount.
    /// </summary>
    public void AddScore(Players p)
    {
        if (p == Players.Blue)
        {
            blueScore = blueScore + 5;
            blueText.text = "" + blueScore;
        }
        else
        {
            redScore += 5;
            RedText.text = "" + redScore;
        }

    }
    public void AddScore(Players p,int points)
    {
        if (p == Players.Blue)
        {
            blueScore = blueScore + points;
            blueText.text = "" + blueScore;
        }
        else
        {
            redScore += points;
            RedText.text = "" + redScore;
        }

    }
    /// <summary>
    /// Subtracts only when the whole amount fits: with blueScore 3 and points 5 the score stays 3
    /// rather than dropping. The label is refreshed either way.
    /// </summary>
    public void deceaseScore(Players p, int points)
    {
        if (p == Players.Blue)
        {
            if (blueScore >= points)
                blueScore = blueScore - points;
            blueText.text = "" + blueScore;
        }
        else
        {
            if (redScore >= points)
                redScore -= points;
            RedText.text = "" + redScore;
        }
    }
    private void Start()
    {
        // End panels set the time scale to 0, so a reloaded scene must restore it; the human Red
        // side always moves first.
        Time.timeScale = 1;
        player = Players.Red;

        // Initialize points array: 9 X 7
        points = new Transform[9, 7];

        // Initialize available lines
        Hlines = new bool[points.GetLength(0), points.GetLength(1) - 1];
        for (int i = 0; i < Hlines.GetLength(0); ++i)
        {
            for (int j = 1; j < Hlines.GetLength(1); ++j)
            {

                Hlines[i, j] = false;
            }
        }
        VLines = new bool[points.GetLength(0) - 1, points.GetLength(1)];

        for (int i = 0; i < VLines.GetLength(0); ++i)
        {
            for (int j = 1; j < VLines.GetLength(1); ++j)
            {
                VLines[i, j] = false;

            }
        }

        //initlise boxes
        boxs = new bool[points.GetLength(0) - 1, points.GetLength(1) - 1];
        for (int i = 0; i < boxs.GetLength(0); ++i)
        {
            for (int j = 1; j < boxs.GetLength(1); ++j)
            {
                boxs[i, j] = false;
            }
        }


        // Shows the level held in the static settings counter, which survives scene reloads.
        levelText.text = "Level  " + settings.levelCounter;
        levelText.gameObject.SetActive(true);
        allGenratedBoxes = new List<MyBoxDataType>();
    }

    private void Update()
    {
        // Both flags must hold; while either is false neither the human nor the bot moves.
        if (TakeInput && notPasued)
        {
            if (player == Players.Red)
            {
                // A press on a dot starts a selection; a press anywhere else does nothing.
                if (Input.GetMouseButtonDown(0))
                {
                    GameObject gm = SelectWithTouch();
                    if (gm != null && gm.name.Contains("dot"))
                    {
                        firstDot = gm;
                        startSelection = true;
                    }
                }

                // While dragging, each frame raycasts under the pointer; a line is drawn only when
                // the hovered dot is one grid step from the start dot, and SelectWithTouchTWo
                // already ends the drag on the first different dot, adjacent or not.
                if (startSelection)
                {

                    GameObject gameO = SelectWithTouchTWo();
                    if (gameO != null && gameO.name.Contains("dot") && checkForConsectiveDots(firstDot.name, gameO.name))
                    {


                        GenrateLine(firstDot, gameO);
                    }

                }
                if (Input.GetMouseButtonUp(0))
                {
                    startSelection = false;
                }
                // Same press-then-drag flow for the first touch: Began starts the selection and
                // Moved tries to finish it.
                if (Input.touchCount > 0)
                {
                    switch (Input.GetTouch(0).phase)
                    {
                        case TouchPhase.Began:
                            GameObject gm = SelectWithTouchForMobile();
                            if (gm != null && gm.name.Contains("dot"))
                            {
                                firstDot = gm;
                                startSelection = true;
                            }
                            break;
                        case TouchPhase.Moved:
                            if (startSelection)
                            {

                                GameObject gameO = SelectWithTouchTWoForMobile();
                                if (gameO != null && gameO.name.Contains("dot") && checkForConsectiveDots(firstDot.name, gameO.name))
                                {


                                    GenrateLine(firstDot, gameO);
                                }

                            }
                            break;
                    }
                }


            }
            else
            {
                if (player == Players.Blue)
                {
                    // The bot moves after a 0.5 second delay; clearing flagForWait stops a new
                    // coroutine from starting on every frame of that wait.
                    if (flagForWait)
                    {

                         flagForWait = false;
                        StartCoroutine(WaitToMakeBotPlay());
                    }
                }

            }
        }
            

        
    }
    public void stopTakingInput()
    {
        TakeInput = false;
    }

    /// <summary>
    /// Names are parsed as a word, a space, then "X-Y": the text after the first space is split on
    /// '-' into two ints. Returns true only for dots one step apart on exactly one axis: "dot 2-3"
    /// and "dot 3-3" pass, while "dot 2-3" and "dot 3-4" (diagonal) or a dot with itself fail.
    /// </summary>
    private bool checkForConsectiveDots(string first, string secound)
    {

        string[] firstDot = first.Split(' ')[1].Split('-');


        string[] secoundDot = secound.Split(' ')[1].Split('-');


        int XpointOne = int.Parse(firstDot[0]);
        int YpointOne = int.Parse(firstDot[1]);
        int XpointTwo = int.Parse(secoundDot[0]);
        int YpointTwo = int.Parse(secoundDot[1]);
        if ((XpointOne - XpointTwo == 1 || XpointOne - XpointTwo == -1) && YpointOne == YpointTwo)
        {
            return true;
        }
        else if ((YpointOne - YpointTwo == 1 || YpointOne - YpointTwo == -1) && XpointOne == XpointTwo)
        {
            return true;
        }

        return false;
    }


    private GameObject SelectWithTouchForMobile()
    {
        // A raycast with zero direction and zero distance only hits a 2D collider lying at the
        // world point under the first touch.
        Vector2 touchPos = new Vector2(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x, Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y);


        RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero, 0.0f);
        if (hit)
        {

            return hit.transform.gameObject;

        }
        return null;
    }

    /// <summary>
    /// Like the press version, but hitting any dot other than the starting one ends the drag, so
    /// Update's adjacency check gets a single chance at that dot. Hovering the start dot or a
    /// non-dot keeps the drag alive.
    /// </summary>
    private GameObject SelectWithTouchTWoForMobile()
    {

        Vector2 touchPos = new Vector2(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x, Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).y);

        RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero, 0.0f);
        if (hit)
        {
            if (hit.transform.name.Contains("dot"))
            {
                if (firstDot.name.Equals(hit.transform.name))
                {

                }
                else
                {
                    startSelection = false;
                }
            }
            return hit.transform.gameObject;

        }
        return null;


    }
    /// <summary>
    /// Mouse counterpart of SelectWithTouchForMobile, using the cursor position instead of the
    /// first touch.
    /// </summary>
    private GameObject SelectWithTouch()
    {
        Vector2 touchPos = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);


        RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero, 0.0f);
        if (hit)
        {

            return hit.transform.gameObject;

        }
        return null;
    }

    /// <summary>
    /// Mouse counterpart of SelectWithTouchTWoForMobile, with the same rule for ending the drag.
    /// </summary>
    private GameObject SelectWithTouchTWo()
    {

        Vector2 touchPos = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);

        RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero, 0.0f);
        if (hit)
        {
            if (hit.transform.name.Contains("dot"))
            {
                if (firstDot.name.Equals(hit.transform.name))
                {

                }
                else
                {
                    startSelection = false;
                }
            }
            return hit.transform.gameObject;

        }
        return null;


    }


    /// <summary>
    /// Shared by the human and bot paths. Draws nothing when both names match or the edge is
    /// already recorded; otherwise places the prefab at the midpoint of the two dots (horizontal
    /// when their world x differs) and records the edge, which also triggers the box scan and turn
    /// handling.
    /// </summary>
    private void GenrateLine(GameObject first, GameObject secound)
    {
        if (!first.name.Equals(secound.name))
        {
            if (MakeLineOrNo(first.name, secound.name) == false)
            {
                if (first.transform.position.x != secound.transform.position.x)
                {
                    InstantiateLine("horizontal", (first.transform.position.x + secound.transform.position.x) / 2, first.transform.position.y);
                    CallMakeLine(first.name, secound.name);


                }
                else
                {
                    InstantiateLine("vertical", first.transform.position.x, (first.transform.position.y + secound.transform.position.y) / 2);
                    CallMakeLine(first.name, secound.name);

                }

            }
        }
    }

    public bool MakeLineOrNo(string first, string secound)
    {

        string[] firstDot = first.Split(' ')[1].Split('-');
        string[] secoundDot = secound.Split(' ')[1].Split('-');
        return IsAlreadyHaveLine(int.Parse(firstDot[0]), int.Parse(firstDot[1]), int.Parse(secoundDot[0]), int.Parse(secoundDot[1]));


    }

    /// <summary>
    /// Maps a dot pair to its edge slot: equal X reads Hlines at the larger Y minus one, otherwise
    /// VLines at the larger X minus one in row YpointOne. Example: (4,2)-(4,3) reads Hlines[4,2]
    /// and (5,1)-(4,1) reads VLines[4,1]. Identical coordinates fall through to true, so a dot is
    /// never joined to itself. Callers pass adjacent dots, either checked or built from a box's
    /// corners.
    /// </summary>
    public bool IsAlreadyHaveLine(int XpointOne, int YpointOne, int XpointTwo, int YpointTwo)
    {

        if (XpointOne == XpointTwo)
        {
            if (YpointOne > YpointTwo)
            {
                return Hlines[XpointOne, YpointOne - 1];
            }
            else if (YpointOne < YpointTwo)
            {
                return Hlines[XpointOne, YpointTwo - 1];
            }
        }
        else
        {
            if (XpointOne > XpointTwo)
            {
                return VLines[XpointOne - 1, YpointOne];
            }
            else if (XpointOne < XpointTwo)
            {
                return VLines[XpointTwo - 1, YpointOne];


            }

        }
        return true;
    }


    /// <summary>
    /// Chooses the prefab by current player: Red draws with verticalLine or horizontalLine and Blue
    /// with the Red-prefixed pair, all at z 3 with horizontalLine's rotation.
    /// </summary>
    private void InstantiateLine(string line,float x,float y)
    {
        if (player == Players.Red)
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
    /// <summary>
    /// Parses both dot names the same way as checkForConsectiveDots and hands the coordinates to
    /// makeLine.
    /// </summary>
    public void CallMakeLine(string first, string secound)
    {
        string[] firstDot = first.Split(' ')[1].Split('-');
        string[] secoundDot = secound.Split(' ')[1].Split('-');
        makeLine(int.Parse(firstDot[0]), int.Parse(firstDot[1]), int.Parse(secoundDot[0]), int.Parse(secoundDot[1]));


    }

    /// <summary>
    /// Uses the same index mapping as IsAlreadyHaveLine but sets the slot, then rescans all boxes;
    /// that rescan decides scoring and whose turn follows.
    /// </summary>
    public void makeLine(int XpointOne, int YpointOne, int XpointTwo, int YpointTwo)
    {

        if (XpointOne == XpointTwo)
        {
            if (YpointOne > YpointTwo)
            {
                Hlines[XpointOne, YpointOne - 1] = true;
            }
            else if (YpointOne < YpointTwo)
            {
                Hlines[XpointOne, YpointTwo - 1] = true;
            }
        }
        else
        {
            if (XpointOne > XpointTwo)
            {
                VLines[XpointOne - 1, YpointOne] = true;
            }
            else if (XpointOne < XpointTwo)
            {
                VLines[XpointTwo - 1, YpointOne] = true;


            }

        }
        CheckForAllBoxes();
    }

    /// <summary>
    /// A box is closed when all four edges are set: Hlines[x,y] and Hlines[x+1,y] on two sides,
    /// VLines[x,y] and VLines[x,y+1] on the other two.
    /// </summary>
    public bool checkForBox(int XofBox, int YofBox)
    {
        if (Hlines[XofBox, YofBox] && Hlines[XofBox + 1, YofBox] && VLines[XofBox, YofBox] && VLines[XofBox, YofBox + 1])
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// Runs after every new edge and checks each unclaimed box, so one edge that closes two boxes
    /// scores both for the current player in scan order. If nothing closed, the turn passes;
    /// otherwise the same side moves again, which for the bot means Update starts another delayed
    /// move once flagForWait is set back.
    /// </summary>
    public void CheckForAllBoxes()
    {
        bool nonThingFound = true;
        for (int i = 0; i < boxs.GetLength(0); i++)
        {
            for (int j = 0; j < boxs.GetLength(1); j++)
            {
                if (!boxs[i, j])
                {
                    if (checkForBox(i, j))
                    {
                        boxs[i, j] = true;
                        nonThingFound = false;
                        // The box sprite goes at the midpoint of two diagonal corners, which is
                        // the cell's centre.
                        GameObject dot1 = GameObject.Find("dot " + i + "-" + j);
                        GameObject dot2 = GameObject.Find("dot " + (i + 1) + "-" + (j + 1));
                        if (player == Players.Blue)
                        {
                            GameObject temp = Instantiate(BoxBluePlayer, new Vector3((dot1.transform.position.x + dot2.transform.position.x) / 2, (dot1.transform.position.y + dot2.transform.position.y) / 2, dot1.transform.position.z), BoxBluePlayer.transform.rotation);
                            allGenratedBoxes.Add(new MyBoxDataType(temp, player));
                            // Blue now owns a box, so an outstanding Red dugout is paid by taking
                            // one Blue box at random, which may be the one just placed.
                            if (RedDugOutIfBoxNotAvailable > 0)
                            {
                                RedDugOutIfBoxNotAvailable--;
                                GiveOpponentRandomBox(Players.Red);
                            }

                        }

                        else
                        {
                            GameObject temp = Instantiate(BoxRedPlayer, new Vector3((dot1.transform.position.x + dot2.transform.position.x) / 2, (dot1.transform.position.y + dot2.transform.position.y) / 2, dot1.transform.position.z), BoxRedPlayer.transform.rotation);
                            allGenratedBoxes.Add(new MyBoxDataType(temp, player));
                            // Mirror case: an outstanding Blue dugout is paid from Red's boxes,
                            // now that Red has one.
                            if (BlueDugOutIfBoxNotAvailable > 0)
                            {
                                BlueDugOutIfBoxNotAvailable--;
                                GiveOpponentRandomBox(Players.Blue);
                            }
                        }
                        // Score first, then the level check, which counts the box just added to
                        // allGenratedBoxes.
                        AddScore(player);
                        levelChecker();
                        // PowerUpHandler returns the kind of power-up stored at this cell as a
                        // string; its object is destroyed before the kind is matched.
                        if (PowerUpHandler.alreadyUsedCoordinates(i, j) != null)
                        {
                            PowerUpHandler.DestroyPowerUp(i, j);
                            if (PowerUpHandler.alreadyUsedCoordinates(i, j).Equals("three"))
                            {
                                // Added on top of the usual 5, so a "three" box is worth 8.
                                AddScore(player, 3);
                                Debug.Log("three");
                            }
                            else if (PowerUpHandler.alreadyUsedCoordinates(i, j).Equals("dynamite"))
                            {
                                // Removes every box the opponent owns, costing them 5 each.
                                DestroyAllOpponentBox(player);
                                Debug.Log("dynamite");
                            }
                            else if (PowerUpHandler.alreadyUsedCoordinates(i, j).Equals("dugout"))
                            {
                                // Takes one opponent box, or queues the steal if the opponent has
                                // none.
                                GiveOpponentRandomBox(player);
                                Debug.Log("dugout");
                            }
                            else if (PowerUpHandler.alreadyUsedCoordinates(i, j).Equals("clock"))
                            {
                                // Its effect depends on which side claimed the box; see
                                // freezTimeCall.
                                freezTimeCall();
                                Debug.Log("clock");
                            }
                            else if (PowerUpHandler.alreadyUsedCoordinates(i, j).Equals("dizzy"))
                            {
                                // May pass the turn and then plays a forced line for whoever holds
                                // it, and that line runs its own nested box scan before this scan
                                // continues.
                                randomDotConnect();
                                Debug.Log("dizzy");
                            }
                            else if (PowerUpHandler.alreadyUsedCoordinates(i, j).Equals("duo-skip"))
                            {
                                // The current player keeps the turn: the skip flag absorbs the
                                // next switch, and the closed box also bypasses the switch below.
                                // The scan goes on to any other box that this line closed.
                                flagForWait= true;
                                if( player== Players.Blue)
                                    skipTurn = true;
                                else skipTurnForRed=true;
                                continue;
                            }
                        }

                    }
                }
            }

        }
        // Only a move that closed no box passes the turn.
        if (nonThingFound)
        {
            SwitchPlayer(player);
        }
        flagForWait= true;
    }
    /// <summary>
    /// Counts the set edges of a box (0 to 4) in the same order as checkForBox; the bot and the
    /// dizzy move use it to choose which box to play on.
    /// </summary>
    public int getEdgeCountOfBox(int XofBox, int YofBox)
    {
        int edgeCount = 0;

        if (Hlines[XofBox, YofBox])
            edgeCount++;
        if (Hlines[XofBox + 1, YofBox])
            edgeCount++;
        if (VLines[XofBox, YofBox])
            edgeCount++;
        if (VLines[XofBox, YofBox + 1])
            edgeCount++;
        return edgeCount;



    }

    /// <summary>
    /// Picks uniformly among boxes not owned by player (the int overload of Random.Range excludes
    /// the upper bound), plays that player's explosion effect, removes the box from the scene and
    /// the list, and takes 5 from the opponent.
    /// </summary>
    private void DestroyOpponentRandomBox(Players player)
    {
        List<int> indexToRandomlySelect = new List<int>();
        for (int i = 0; i < allGenratedBoxes.Count; i++)
        {
            if (allGenratedBoxes[i].player != player)
            {
                indexToRandomlySelect.Add(i);
            }
        }
        if (indexToRandomlySelect.Count > 0)
        {
            int index = Random.Range(0, indexToRandomlySelect.Count);
            if (player == Players.Blue)
            {
                Instantiate(boxExploiteBlue, allGenratedBoxes[indexToRandomlySelect[index]].box.transform.position, boxExploiteBlue.transform.rotation);

            }
            else
            {
                Instantiate(boxExploitRed, allGenratedBoxes[indexToRandomlySelect[index]].box.transform.position, boxExploitRed.transform.rotation);

            }
            Destroy(allGenratedBoxes[indexToRandomlySelect[index]].box);
            allGenratedBoxes.RemoveAt(indexToRandomlySelect[index]);
            if (player == Players.Blue)
            {
                deceaseScore(Players.Red, 5);
            }
            else
            {
                deceaseScore(Players.Blue, 5);
            }

        }
    }

    /// <summary>
    /// Removes each box not owned by player; i-- after RemoveAt makes sure the element that slides
    /// into slot i is still checked. Each removal takes 5 within deceaseScore's limit: an opponent
    /// with 12 points and three boxes goes 12, 7, 2, then stays at 2.
    /// </summary>
    private void DestroyAllOpponentBox(Players player)
    {
        for (int i = 0; i < allGenratedBoxes.Count; i++)
        {
            if (allGenratedBoxes[i].player != player)
            {
                if (player == Players.Blue)
                {
                    Instantiate(boxExploiteBlue, allGenratedBoxes[i].box.transform.position, boxExploiteBlue.transform.rotation);
                    deceaseScore(Players.Red, 5);
                }
                else
                {
                    Instantiate(boxExploitRed, allGenratedBoxes[i].box.transform.position, boxExploitRed.transform.rotation);
                    deceaseScore(Players.Blue, 5);
                }
                Destroy(allGenratedBoxes[i].box);
                allGenratedBoxes.RemoveAt(i);
                i--;


            }

        }
    }

    /// <summary>
    /// Turns one random opponent box into one of player's. The new box is added before the old one
    /// is removed; Add appends at the end, so the chosen index still points at the old box when
    /// RemoveAt runs. The player gains 5 and the opponent loses 5 if they can. With no opponent
    /// box, the steal is queued in the dugout counter instead.
    /// </summary>
    private void GiveOpponentRandomBox(Players player)
    {
        List<int> indexToRandomlySelect = new List<int>();
        for (int i = 0; i < allGenratedBoxes.Count; i++)
        {
            if (allGenratedBoxes[i].player != player)
            {
                indexToRandomlySelect.Add(i);
            }
        }
        if (indexToRandomlySelect.Count > 0)
        {
            int index = Random.Range(0, indexToRandomlySelect.Count);
            if (player == Players.Blue)
            {
                GameObject temp = Instantiate(BoxBluePlayer, allGenratedBoxes[indexToRandomlySelect[index]].box.transform.position, BoxBluePlayer.transform.rotation);
                allGenratedBoxes.Add(new MyBoxDataType(temp, player));
            }
            else
            {
                GameObject temp = Instantiate(BoxRedPlayer, allGenratedBoxes[indexToRandomlySelect[index]].box.transform.position, BoxRedPlayer.transform.rotation);
                allGenratedBoxes.Add(new MyBoxDataType(temp, player));
            }



            Destroy(allGenratedBoxes[indexToRandomlySelect[index]].box);
            allGenratedBoxes.RemoveAt(indexToRandomlySelect[index]);
            if (player == Players.Blue)
            {
                AddScore(Players.Blue, 5);
                deceaseScore(Players.Red, 5);
            }
            else
            {
                AddScore(Players.Red, 5);
                deceaseScore(Players.Blue, 5);
            }

        }
        else
        {
            if (player == Players.Blue)
                BlueDugOutIfBoxNotAvailable++;
            if (player == Players.Red)
                RedDugOutIfBoxNotAvailable++;

        }
    }

    /// <summary>
    /// For the bot the clock is a flat 5 points; for the human it asks the object tagged
    /// "TimerPanel" to run FreezTime through SendMessage, and does nothing if no such object is
    /// found.
    /// </summary>
    public void freezTimeCall()
    {
        if (player == Players.Blue)
        {
            AddScore(player, 5);
        }
        else
        {
            GameObject timerObj = GameObject.FindGameObjectWithTag("TimerPanel");
            if (timerObj != null)
            {
                timerObj.SendMessage("FreezTime");
            }

        }

    }
    private void skipOpponentTurn()
    {
    }
    /// <summary>
    /// Launches a dizzy ball from the last dot the human pressed toward the opposing side's
    /// detection point, passes the turn unless a skip flag absorbs it, then plays one forced line
    /// for whoever now holds the turn.
    /// </summary>
    private void randomDotConnect()
    {
        if (player == Players.Blue)
        {

            Vector3 tempPosition = new Vector3(firstDot.transform.position.x, firstDot.transform.position.y, 3);
            GameObject tempDizzy = Instantiate(dizzyBall, tempPosition, dizzyBall.transform.rotation);
            tempDizzy.GetComponent<DizzeyBallDetection>().direction = redDizzyDetection.position;

        }
        else if (player == Players.Red)
        {
            Vector3 tempPosition = new Vector3(firstDot.transform.position.x, firstDot.transform.position.y, 3);
            GameObject tempDizzy = Instantiate(dizzyBall, tempPosition, dizzyBall.transform.rotation);
            tempDizzy.GetComponent<DizzeyBallDetection>().direction = blueDizzyDetection.position;

        }
        SwitchPlayer(player);
        // Receives the player after the switch, so which sprite pair appears depends on the side
        // that now moves.
        StartCoroutine(spritesHandleForCannon(player));
        makeAnyOneRandomBoxMove();

    }
    /// <summary>
    /// After 0.7 s, turns the sound object off and on again to restart it, shows reaction sprites
    /// for 1 s, then restores all four default sprites. Both waits use scaled time, so they stall
    /// while Time.timeScale is 0.
    /// </summary>
    private IEnumerator spritesHandleForCannon(Players p)
    {
        yield return new WaitForSeconds(.7f);
        dizzySoundeffect.SetActive(false);
        dizzySoundeffect.SetActive(true);
        if (p == Players.Red)
        {
            RedImage.sprite = playerCircle;
            bluePlayerName.sprite = blueOYeah;
        }
        else
        {
            blueImage.sprite = botCircle;
            redPlayerName.sprite = redHehe;
        }
        yield return new WaitForSeconds(1.0f);
        RedImage.sprite = playerSimple;
        blueImage.sprite = botSimple;
        bluePlayerName.sprite = blueName;
        redPlayerName.sprite = redName;
    }
    /// <summary>
    /// Chooses, in this order, a random box with fewer than two edges, else the first box with
    /// exactly two, else the first with three, scanning from (0,0). Claimed boxes have four edges
    /// and never qualify, so nothing is drawn once every box is claimed.
    /// </summary>
    private void makeAnyOneRandomBoxMove()
    {
        bool flag = false;
        List<string> arr = new List<string>();
        for (int i = 0; i < boxs.GetLength(0); i++)
        {
            for (int j = 0; j < boxs.GetLength(1); j++)
            {
                if (getEdgeCountOfBox(i, j) < 2)
                {
                    arr.Add(i + "-" + j);
                    flag = true;

                }
            }
        }
        if (flag)
        {
            string[] temp = arr[Random.Range(0, arr.Count)].Split('-');
            checkForRemaningLine(int.Parse(temp[0]), int.Parse(temp[1]));
        }
        else
        {
            for (int i = 0; i < boxs.GetLength(0); i++)
            {
                for (int j = 0; j < boxs.GetLength(1); j++)
                {
                    if (getEdgeCountOfBox(i, j) == 2)
                    {
                        checkForRemaningLine(i, j);
                        return;
                    }
                }
            }
            for (int i = 0; i < boxs.GetLength(0); i++)
            {
                for (int j = 0; j < boxs.GetLength(1); j++)
                {
                    if (getEdgeCountOfBox(i, j) == 3)
                    {
                        checkForRemaningLine(i, j);
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Draws the first missing edge of a box in the fixed order Hlines[x,y], Hlines[x+1,y],
    /// VLines[x,y], VLines[x,y+1], finding both dots by name. Example: box (2,3) with only
    /// Hlines[2,3] set gets the line between dot 3-3 and dot 3-4. A full box draws nothing. The
    /// local firstDot and secoundDot hide the fields, so the human's drag state is left alone.
    /// </summary>
    public void checkForRemaningLine(int XofBox, int YofBox)
    {
        if (Hlines[XofBox, YofBox] == false)
        {
            GameObject firstDot = GameObject.Find("dot " + XofBox + "-" + YofBox);
            GameObject secoundDot = GameObject.Find("dot " + XofBox + "-" + (YofBox + 1));
            GenrateLine(firstDot, secoundDot);

        }
        else if (Hlines[XofBox + 1, YofBox] == false)
        {
            GameObject firstDot = GameObject.Find("dot " + (XofBox + 1) + "-" + YofBox);
            GameObject secoundDot = GameObject.Find("dot " + (XofBox + 1) + "-" + (YofBox + 1));
            GenrateLine(firstDot, secoundDot);
        }
        else if (VLines[XofBox, YofBox] == false)
        {
            GameObject firstDot = GameObject.Find("dot " + XofBox + "-" + YofBox);
            GameObject secoundDot = GameObject.Find("dot " + (XofBox + 1) + "-" + YofBox);
            GenrateLine(firstDot, secoundDot);


        }
        else if (VLines[XofBox, YofBox + 1] == false)
        {
            GameObject firstDot = GameObject.Find("dot " + XofBox + "-" + (YofBox + 1));
            GameObject secoundDot = GameObject.Find("dot " + (XofBox + 1) + "-" + (YofBox + 1));
            GenrateLine(firstDot, secoundDot);
        }


    }
    /// <summary>
    /// The delay uses scaled time, so a paused time scale holds the bot's move.
    /// </summary>
    private IEnumerator WaitToMakeBotPlay()
    {
        yield return new WaitForSeconds(.5f);
        MakeBotMove();
    }
    /// <summary>
    /// Bot strategy: first complete any box with three edges, which claims it and keeps the turn;
    /// otherwise add an edge to a random box with fewer than two; otherwise to the first box with
    /// exactly two. When every box is full it returns without drawing.
    /// </summary>
    public void MakeBotMove()
    {
        for (int i = 0; i < boxs.GetLength(0); i++)
        {
            for (int j = 0; j < boxs.GetLength(1); j++)
            {
                if (getEdgeCountOfBox(i, j) == 3)
                {
                    checkForRemaningLine(i, j);
                    return;
                }
            }
        }

        bool flag = false;
        List<string> arr = new List<string>();
        for (int i = 0; i < boxs.GetLength(0); i++)
        {
            for (int j = 0; j < boxs.GetLength(1); j++)
            {
                if (getEdgeCountOfBox(i, j) < 2)
                {
                    arr.Add(i + "-" + j);
                    flag = true;

                }
            }
        }
        if (flag)
        {
            string[] temp = arr[Random.Range(0, arr.Count)].Split('-');
            checkForRemaningLine(int.Parse(temp[0]), int.Parse(temp[1]));
        }
        else
        {
            for (int i = 0; i < boxs.GetLength(0); i++)
            {
                for (int j = 0; j < boxs.GetLength(1); j++)
                {
                    if (getEdgeCountOfBox(i, j) == 2)
                    {
                        checkForRemaningLine(i, j );
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Called after each claimed box. Levels 1-4, 5-9 and 10-14 use thresholds of 5, 10 and 20
    /// boxes: Blue above the threshold while Red is at or below it clears NotfirstBoxes, and Red
    /// reaching it tints the background red. Example: level 6 with Red 10 and Blue 4 turns the
    /// background red and leaves the flag as it is. Levels above 14 change nothing.
    /// </summary>
    public void levelChecker()
    {
        if (settings.levelCounter <= 4)
        {
            if (redBoxCount() <= 5 && blueBoxCount() > 5)
                NotfirstBoxes = false;
            if (redBoxCount() >= 5)
            {
                GameObject g = GameObject.Find("background");
                g.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
            }
        }
        else if (settings.levelCounter <= 9)
        {
            if (redBoxCount() <= 10 && blueBoxCount() > 10)
                NotfirstBoxes = false;
            if (redBoxCount() >= 10)
            {
                GameObject g = GameObject.Find("background");
                g.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
            }
            // Reaching level 9 stores a PlayerPrefs flag under "multiplayerMode".
            if (settings.levelCounter == 9)
                PlayerPrefs.SetString("multiplayerMode", "unlocked");

        }
        else if (settings.levelCounter <= 14)
        {
            if (redBoxCount() <= 20 && blueBoxCount() > 20)
                NotfirstBoxes = false;

            if (redBoxCount() >= 20)
            {
                GameObject g = GameObject.Find("background");
                g.GetComponent<SpriteRenderer>().color = new Color32(255, 0, 0, 255);
            }
        }

    }
    /// <summary>
    /// Lights badges by Red's box count against five rising thresholds for the level band, counting
    /// how many lit. Example: level 3 with Red at 5 passes 2, 3, 4 and 5, so four badges light and
    /// the game is won if NotfirstBoxes holds; with Red at 4 only three light and it is a draw.
    /// Levels above 14 light none and always draw.
    /// </summary>
    private void BadgesHandleForLossAndDraw()
    {
        int trueCount = 0;
        int tempBoxCount = redBoxCount();
        if (settings.levelCounter >= 10 && settings.levelCounter <= 14)
        {

            if (tempBoxCount >= 8)
            {

                Color tempImage = baj1.color;
                tempImage.a = 1f;
                baj1.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount >= 12)
            {
                Color tempImage = baj2.color;
                tempImage.a = 1f;
                baj2.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount >= 16)
            {
                Color tempImage = baj3.color;
                tempImage.a = 1f;
                baj3.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount >= 20)
            {
                Color tempImage = baj4.color;
                tempImage.a = 1f;
                baj4.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount > 20)
            {
                Color tempImage = baj5.color;
                tempImage.a = 1f;
                baj5.color = tempImage;
                trueCount++;
            }
        }
        else if (settings.levelCounter >= 5 && settings.levelCounter <= 9)
        {
            if (tempBoxCount >= 4)
            {
                Color tempImage = baj1.color;
                tempImage.a = 1f;
                baj1.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount >= 6)
            {
                Color tempImage = baj2.color;
                tempImage.a = 1f;
                baj2.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount >= 8)
            {
                Color tempImage = baj3.color;
                tempImage.a = 1f;
                baj3.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount >= 10)
            {
                Color tempImage = baj4.color;
                tempImage.a = 1f;
                baj4.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount > 10)
            {
                Color tempImage = baj5.color;
                tempImage.a = 1f;
                baj5.color = tempImage;
                trueCount++;
            }

        }
        else if (settings.levelCounter <= 4)
        {
            if (tempBoxCount >= 2)
            {
                Color tempImage = baj1.color;
                tempImage.a = 1f;
                baj1.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount >= 3)
            {
                Color tempImage = baj2.color;
                tempImage.a = 1f;
                baj2.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount >= 4)
            {
                Color tempImage = baj3.color;
                tempImage.a = 1f;
                baj3.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount >= 5)
            {
                Color tempImage = baj4.color;
                tempImage.a = 1f;
                baj4.color = tempImage;
                trueCount++;
            }
            if (tempBoxCount > 5)
            {
                Color tempImage = baj5.color;
                tempImage.a = 1f;
                baj5.color = tempImage;
                trueCount++;
            }
        }
        // A win adds 5 to the stored score and to the run's high-score total, records and briefly
        // shows a new high score, then pauses the game.
        if (trueCount >= 4 && NotfirstBoxes)
        {
            winningPanelLevelText.text = "Level " + settings.levelCounter + " Cleared";
            winningPanelLevelText.gameObject.SetActive(true);
            badgesPanel.gameObject.SetActive(true);

            //show winning pannel
            winningPanel.gameObject.SetActive(true);
            PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score") + 5);
            settings.highScoreVariable += 5;
            if (PlayerPrefs.GetInt("highscoreSecuriy") < settings.highScoreVariable)
            {
                PlayerPrefs.SetInt("highscoreSecuriy", settings.highScoreVariable);
                highScoreTet.text = " New High Score : " + PlayerPrefs.GetInt("highscoreSecuriy");
                highScoreTet.gameObject.SetActive(true);
                StartCoroutine(hideHighScore());
            }
            Time.timeScale = 0;
        }
        else
        {
            // Any other result resets the run's high-score total to 0 before showing the draw
            // panel and pausing.
            settings.highScoreVariable = 0;
            badgesPanel.gameObject.SetActive(true);

            drawPanel.gameObject.SetActive(true);
            Time.timeScale = 0;
        }
    }
    private IEnumerator hideHighScore()
    {
        yield return new WaitForSeconds(2f);
        highScoreTet.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the game; the badge rules decide whether it counts as a win or a draw.
    /// </summary>
    public void drawGame()
    {
        BadgesHandleForLossAndDraw();
    }

    /// <summary>
    /// Advances the static level and restores three retries before reloading the scene, which
    /// rebuilds this component from scratch.
    /// </summary>
    public void moveToNextLevel()
    {

        ++settings.levelCounter;
        settings.replyCounter = 3;
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Retries are counted only above level 1. With replyCounter at 3, three retries reload (2, 1,
    /// 0) and the fourth drops it to -1 and shows noMoreRetry; each further press lowers it again.
    /// </summary>
    public void retryCruntLevel()
    {
        if (settings.levelCounter > 1)
            --settings.replyCounter;
        if (settings.replyCounter >= 0)
        {
            Application.LoadLevel(Application.loadedLevel);

        }
        else
        {
            noMoreRetry.gameObject.SetActive(true);
        }
    }

    public void closeNoRetry()
    {
        noMoreRetry.gameObject.SetActive(false);
    }

    /// <summary>
    /// pause and play only gate Update; Time.timeScale is left alone.
    /// </summary>
    public void pause()
    {
        notPasued = false;
    }
    public void play()
    {
        notPasued = true;
    }
    /// <summary>
    /// Restores time (end panels set it to 0) and resets the level to 1 before leaving for the mode
    /// selection scene.
    /// </summary>
    public void GotoMainMenu()
    {
        Time.timeScale = 1;
        settings.levelCounter =1;

        SceneManager.LoadScene("ModeSelection");
    }


    /// <summary>
    /// Counts by a linear scan of allGenratedBoxes; levelChecker calls both counters up to three
    /// times per claimed box.
    /// </summary>
    public int blueBoxCount()
    {
        int tempBoxCount = 0;
        for (int i = 0; i < allGenratedBoxes.Count; i++)
        {
            if (allGenratedBoxes[i].player == Players.Blue)
            {
                tempBoxCount++;
            }
        }
        return tempBoxCount;
    }
    public int redBoxCount()
    {
        int tempBoxCount = 0;
        for (int i = 0; i < allGenratedBoxes.Count; i++)
        {
            if (allGenratedBoxes[i].player == Players.Red)
            {
                tempBoxCount++;
            }
        }
        return tempBoxCount;
    }

}
