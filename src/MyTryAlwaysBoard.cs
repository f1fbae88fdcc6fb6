/*
 * Holds one client's copy of the board state and the score display. Dot names of the form "dot
 * X-Y" become coordinates on a 9 by 7 grid of dots. Each line sets a flag in Hlines when the two
 * dots share X and their Y values are neighbours, or in VLines when their X values are neighbours
 * and they share Y. MyComplexTry calls MakeLineOrNo, CallMakeLine and CheckForAllBoxes in that
 * order from its client RPC. CheckForAllBoxes claims each box whose four sides are set, places a
 * coloured marker, adds five points per box and, when none was closed, switches the side shown as
 * current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class MyTryAlwaysBoard : MonoBehaviour {

    int blueScore;
    int redScore;
    public Text blueText;
    public Text RedText;
    public Image blueImage;
    public Image RedImage;
    public GameObject BoxBluePlayer;
    public GameObject BoxRedPlayer;
    /// <summary>
    /// Sized 9 by 7 in Start; the line and box arrays take their dimensions from it.
    /// </summary>
    private Transform[,] points;
    /// <summary>
    /// Hlines[x, y] is the line from dot x-y to dot x-(y+1), and VLines[x, y] is the line from dot
    /// x-y to dot (x+1)-y. boxs[x, y] marks a claimed box with corners dot x-y and dot (x+1)-(y+1).
    /// </summary>
    private bool[,] Hlines;
    private bool[,] VLines;
    private bool[,] boxs;
    public GameObject boxExploiteBlue;
    public GameObject boxExploitRed;
    List<MyBoxDataType> allGenratedBoxes;
    public Players player;
    /// <summary>
    /// Switches based on the current player field; the argument does not change which side is
    /// chosen. The side becoming current is drawn opaque at full scale and the other at half alpha
    /// and half scale. Color is a struct, so it is copied, edited and assigned back.
    /// </summary>
    public void SwitchPlayer(Players p)
    {
        if (player == Players.Blue)
        {
            player = Players.Red;
            Color temp = blueImage.color;
            temp.a = .5f;
            blueImage.color = temp;
            temp = RedImage.color;
            temp.a = 1;
            RedImage.color = temp;
            blueImage.transform.localScale = new Vector3(.5f, .5f, .5f);
            RedImage.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            player = Players.Blue;
            Color temp = RedImage.color;
            temp.a = 0.5f;
            RedImage.color = temp;
            temp = blueImage.color;
            temp.a = 1;
            blueImage.color = temp;
            RedImage.transform.localScale = new Vector3(.5f, .5f, .5f);
            blueImage.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    /// <summary>
    /// Adds a fixed five points; CheckForAllBoxes calls it once for each closed box.
    /// </summary>
    public void AddScore(Players p)
    {
        if (p == Players.Blue)
        {
            blueScore += 5;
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
            blueScore += points;
            blueText.text = "" + blueScore;
        }
        else
        {
            redScore += points;
            RedText.text = "" + redScore;
        }
    }
    void Start ()
    {

        // Lands on Red, the non-white side that MyComplexTry lets move first.
        player = Players.Blue;
        SwitchPlayer(player);
        // With 9 by 7 dots, Hlines is 9 by 6, VLines is 8 by 7 and boxs is 8 by 6.
        points = new Transform[9, 7];
        Hlines = new bool[points.GetLength(0), points.GetLength(1) - 1];
        VLines = new bool[points.GetLength(0) - 1, points.GetLength(1)];
        boxs = new bool[points.GetLength(0) - 1, points.GetLength(1) - 1];
        allGenratedBoxes = new List<MyBoxDataType>();

    }

    void Update()
    {

    }
    /// <summary>
    /// Returns true when the line already exists. The names are parsed without checks and a
    /// malformed name throws; the server has already checked them with TryParseDot before sending
    /// the RPC that carries them.
    /// </summary>
    public bool MakeLineOrNo(string first,string secound)
    {
        string[] splitedFirst = first.Split(' ')[1].Split('-');
        string[] splitedSecound = secound.Split(' ')[1].Split('-');
        
        return IsAlreadyHaveLine(int.Parse(splitedFirst[0]), int.Parse(splitedFirst[1]), int.Parse(splitedSecound[0]), int.Parse(splitedSecound[1]));
    }
    /// <summary>
    /// Both directions index by the smaller coordinate: (2,4)-(2,3) and (2,3)-(2,4) both read
    /// Hlines[2,3], and (3,1)-(4,1) reads VLines[3,1]. When X differs, only YpointOne is used. Two
    /// identical points fall through and return true, so they count as an existing line.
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

                int y = YpointTwo - 1;
                Debug.Log(XpointOne + " and length : " + Hlines.GetLength(0) + "  and " + y + " length y :" + Hlines.GetLength(1));
                return Hlines[XpointOne, y];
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
    public void CallMakeLine(string first, string secound)
    {
        string[] splitedFirst = first.Split(' ')[1].Split('-');
        string[] splitedSecound = secound.Split(' ')[1].Split('-');
        makeLine(int.Parse(splitedFirst[0]), int.Parse(splitedFirst[1]), int.Parse(splitedSecound[0]), int.Parse(splitedSecound[1]));
    }
    /// <summary>
    /// Uses the same indexing as IsAlreadyHaveLine, so a line written here is the one read there;
    /// two identical points change nothing.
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

    }
    /// <summary>
    /// Scans every box, so a single line can close more than one box and each one scores
    /// separately.
    /// </summary>
    public bool CheckForAllBoxes()
    {
        bool youWillSwitch = true;
        for (int i = 0; i < boxs.GetLength(0); i++)
        {
            for (int j = 0; j < boxs.GetLength(1); j++)
            {
                if (!boxs[i, j] && checkForBox(i, j))
                {
                    // Marking the box stops it from being counted again on later scans.
                    boxs[i, j] = true;
                    youWillSwitch = false;
                    Debug.Log("Box number " + i + " " + j);
                    // Finds opposite corners by name so the marker sits at their midpoint, at the
                    // first dot's z.
                    GameObject first = GameObject.Find("dot " + i + "-" + j);
                    GameObject secound = GameObject.Find("dot " + (i + 1) + "-" + (j + 1));
                    // The marker colour follows the shared turn flag, while the score goes to the
                    // player field this board tracks.
                    if (MyComplexTry.isWhiteTurn)
                    {
                        Instantiate(BoxBluePlayer, new Vector3((first.transform.position.x + secound.transform.position.x) / 2,
                        (first.transform.position.y + secound.transform.position.y) / 2,
                        first.transform.position.z), BoxBluePlayer.transform.rotation);
                    }
                    else
                    {
                        Instantiate(BoxRedPlayer, new Vector3((first.transform.position.x + secound.transform.position.x) / 2,
                        (first.transform.position.y + secound.transform.position.y) / 2,
                        first.transform.position.z), BoxRedPlayer.transform.rotation);
                    }
                    AddScore(player);
                }
            }
        }
        // A true return tells the caller that no box was closed so the turn passes, and the
        // current-side indicator switches here at the same time.
        if (youWillSwitch)
        {
            SwitchPlayer(player);
        }

        return youWillSwitch;

    }
    /// <summary>
    /// Box (0,0) needs Hlines[0,0], Hlines[1,0], VLines[0,0] and VLines[0,1]. Valid for x from 0 to
    /// 7 and y from 0 to 5.
    /// </summary>
    public bool checkForBox(int XofBox, int YofBox)
    {
        if (Hlines[XofBox, YofBox] && Hlines[XofBox + 1, YofBox]
            && VLines[XofBox, YofBox] && VLines[XofBox, YofBox + 1])
            return true;
        return false;
    }

}
