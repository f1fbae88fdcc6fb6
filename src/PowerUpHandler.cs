/*
 * Places power-ups on random free cells of a 7 by 5 grid of boxes when Start runs, and keeps them
 * in a static list that other code queries by cell. In player mode one copy of each prefab is
 * placed. In bot mode the count and prefab choice depend on settings.levelCounter and on whether
 * "cannon" is unlocked. Each prefab is centred between two diagonal dot objects.
 * alreadyUsedCoordinates and DestroyPowerUp find entries by cell coordinates.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// One placed power-up: its cell, the name that alreadyUsedCoordinates returns, and the spawned
/// instance that DestroyPowerUp removes.
/// </summary>
[System.Serializable]
public class PowerUpsType  {
    public int x;
    public int y;
    public GameObject powerUpObject;
    public string powerUpName;
    public PowerUpsType(int x, int y,string powerUpName, GameObject powerUpObject)
    {
        this.x = x;
        this.y = y;
        this.powerUpName = powerUpName;
        this.powerUpObject = powerUpObject;
    }
   
}
public class PowerUpHandler : MonoBehaviour
{
    
    /// <summary>
    /// Parallel arrays: the prefab at index i is recorded under powerName[i], so powerName must
    /// cover every index used.
    /// </summary>
    public GameObject[] powerSprits;
    public string[] powerName;
    public static List<PowerUpsType> powerUps;
    // Start is called before the first frame update
    void Start()
    {
        // Each Start replaces the shared list, dropping entries from earlier runs.
        powerUps = new List<PowerUpsType>();

        if (settings.botOrPlayer.Equals("player"))
        {
            for (int i = 0; i < powerSprits.Length; i++)
            {

                int randomx;
                int randomy;
                do
                {

                    // Random.Range with ints excludes its maximum, so x is 0 to 6 and y is 0 to 4,
                    // giving 35 cells. The loop retries until it finds an unused cell, so no more
                    // than 35 power-ups can be placed.
                    randomx = Random.Range(0, 7);
                    randomy = Random.Range(0, 5);
                } while (alreadyUsedCoordinates(randomx, randomy) != null);
                Debug.Log("x = " + randomx + " y = " + randomy);
                // The power-up sits at the midpoint of "dot x-y" and "dot x+1-y+1". For example,
                // x=2 and y=3 averages "dot 2-3" and "dot 3-4", using the z of the first dot.
                GameObject ourSquare = GameObject.Find("dot " + randomx + "-" + randomy);
                GameObject otherSquare = GameObject.Find("dot " + (randomx + 1) + "-" + (randomy + 1));
                GameObject powerUpTmp = Instantiate(powerSprits[i], new Vector3((ourSquare.transform.position.x + otherSquare.transform.position.x) / 2, (ourSquare.transform.position.y + otherSquare.transform.position.y) / 2, ourSquare.transform.position.z), powerSprits[i].transform.rotation);
                powerUps.Add(new PowerUpsType(randomx, randomy,powerName[i], powerUpTmp ));
             
            }
        }
        else if (settings.botOrPlayer.Equals("bot"))
        {
            int loopChoice = 0;
            int indexChoice = 0;

            // Levels 5 to 9 place 4 power-ups and levels 10 to 14 place 8, in both cases with
            // everyBox false. Every other level places 2 and picks a new prefab for each one.
            int ChoiceNumber = 2;
            bool everyBox = true;
            if (settings.levelCounter > 4 && settings.levelCounter <= 9)
            {
                ChoiceNumber = 4;
                everyBox = false;
            }
            else if (settings.levelCounter > 9 && settings.levelCounter <= 14)
            {
                ChoiceNumber = 8;
                everyBox = false;
            }

            for (int i = 0; i < ChoiceNumber; i++)
            {
                int randomx;
                int randomy;

                do
                {

                    randomx = Random.Range(0, 7);
                    randomy = Random.Range(0, 5);
                } while (alreadyUsedCoordinates(randomx, randomy) != null);
                Debug.Log("x = " + randomx + " y = " + randomy);
                GameObject ourSquare = GameObject.Find("dot " + randomx + "-" + randomy);
                GameObject otherSquare = GameObject.Find("dot " + (randomx + 1) + "-" + (randomy + 1));

                loopChoice++;
                // A new prefab is picked when loopChoice is 1 or everyBox is true; otherwise the
                // previous index is reused. For level 6 the first pass forces index 3, the second
                // reuses index 3 and resets loopChoice, and the third and fourth are random
                // because the list already holds 2.
                if (loopChoice == 1 || everyBox)
                {
                    if (settings.levelCounter > 4 && settings.levelCounter < 9 && powerUps.Count < 2)
                    {
                        indexChoice = 3;
                    }
                    else if (settings.levelCounter > 9 && settings.levelCounter < 14 && powerUps.Count < 4)
                    {                       
                        indexChoice = 3;    
                    }
                    else{
                        // When "cannon" is not unlocked, the upper bound is one lower, so the last
                        // powerSprits entry is never picked here. Resetting loopChoice makes the
                        // next pass pick again.
                        indexChoice = Random.Range(0,PlayerPrefs.GetString("cannon").Equals("unlocked")?powerSprits.Length:powerSprits.Length-1);
                        loopChoice = 0;
                    }

                }
                else
                {
                    if (indexChoice > 2)
                    {
                        loopChoice = 0;
                    }
                }
                GameObject powerUpTmp = Instantiate(powerSprits[indexChoice], new Vector3((ourSquare.transform.position.x + otherSquare.transform.position.x) / 2, (ourSquare.transform.position.y + otherSquare.transform.position.y) / 2, ourSquare.transform.position.z), powerSprits[indexChoice].transform.rotation);
                powerUps.Add(new PowerUpsType(randomx, randomy,powerName[indexChoice], powerUpTmp));

            }
        }



        // every power up will be detected by the coordinates



    }

    /// <summary>
    /// Scans in list order and returns the name of the first entry at the cell, or null if the cell
    /// is free.
    /// </summary>
    public static string alreadyUsedCoordinates(int x, int y)
    {
        for (int i = 0; i < powerUps.Count; i++)
        {
            if (powerUps[i].x == x && powerUps[i].y == y)
            {
                return powerUps[i].powerUpName;
            }
        }

        return null;
    }


    /// <summary>
    /// Destroys every instance at the cell but leaves their entries in the list, so
    /// alreadyUsedCoordinates still reports that cell afterwards.
    /// </summary>
    public static void DestroyPowerUp(int x, int y)
    {
        for (int i = 0; i < powerUps.Count; i++)
        {
            if (powerUps[i].x == x && powerUps[i].y == y)
            {
                Destroy(powerUps[i].powerUpObject);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        


    }
}
