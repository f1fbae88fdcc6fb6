/*
 * Shows a story as six panels, one at a time, the first time the game is played. Awake skips
 * straight to scene index 1 when the saved "story" value is "watched". The next and back methods
 * each switch off one panel and switch on its neighbour. playFshowS5 saves "watched", so later
 * launches skip the story, and then loads scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstScreenController : MonoBehaviour
{
    public RectTransform first;
    public RectTransform second;
    public RectTransform third;
    public RectTransform fourth;
    public RectTransform fifth;
    public RectTransform sixth;

    void Awake()
    {

        // Awake runs before Start, so a returning player is sent to scene 1 before the panels are
        // used.
        if (PlayerPrefs.GetString("story").Equals("watched"))
        {
            SceneManager.LoadScene(1);
        }

    }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Forward steps: this one hides first and shows second, and each numbered variant moves one
    /// panel further, up to sixth.
    /// </summary>
    public void nextFshowS()
    {
        first.gameObject.SetActive(false);
        second.gameObject.SetActive(true);

    }

    public void nextFshowS1()
    {
        second.gameObject.SetActive(false);
        third.gameObject.SetActive(true);
    }
    public void nextFshowS2()
    {
        third.gameObject.SetActive(false);
        fourth.gameObject.SetActive(true);
    }
    public void nextFshowS3()
    {
        fourth.gameObject.SetActive(false);
        fifth.gameObject.SetActive(true);
    }
    public void nextFshowS4()
    {
        fifth.gameObject.SetActive(false);
        sixth.gameObject.SetActive(true);
    }

    /// <summary>
    /// Back steps undo a forward step: backFshowS1 goes from third back to second and backFshowS4
    /// from sixth to fifth; none returns to first.
    /// </summary>
    public void backFshowS1()
    {
        second.gameObject.SetActive(true);
        third.gameObject.SetActive(false);
    }
    public void backFshowS2()
    {
        third.gameObject.SetActive(true);
        fourth.gameObject.SetActive(false);
    }
    public void backFshowS3()
    {
        fourth.gameObject.SetActive(true);
        fifth.gameObject.SetActive(false);
    }
    public void backFshowS4()
    {
        fifth.gameObject.SetActive(true);
        sixth.gameObject.SetActive(false);
    }
    public void playFshowS5()
    {
        // The value is saved before the scene load so that Awake skips the panels from then on.
        PlayerPrefs.SetString("story", "watched");
       SceneManager.LoadScene(1);
    }
}
