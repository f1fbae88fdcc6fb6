/*
 * Counts a round timer down each frame and shows what is left as the fill of mainColor. In the
 * last seventh of the time it switches to DangerColor, moves endSecurityGuad towards (0, 5, 3) and
 * tells the main camera to stopTakingInput. At zero it sends drawGame once. FreezTime halts the
 * countdown for 10 seconds, and pause and play set Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerAndUnloading : MonoBehaviour
{
    public float totalTime = 60;
    public Image mainColor;
    public Image DangerColor;
    public float timeLeft;
    public GameObject endSecurityGuad;
    public bool startAnimation;
    public bool freezTime;
    /// <summary>
    /// Update keeps running after time runs out, so this flag makes sure drawGame is sent only
    /// once.
    /// </summary>
    private bool dataSentAlready;

    // Use this for initialization
    void Start()
    {   
        timeLeft = totalTime;
        endSecurityGuad.gameObject.SetActive(false);

    }

    void Update()
    {


        if (!freezTime)
        {
            timeLeft -= Time.deltaTime;

            float fillSlider()
            {
                return timeLeft / totalTime;
            }

            if (fillSlider() > 0)
            {
                // With totalTime 60, the danger display starts once timeLeft is at or below 60/7,
                // about 8.57 seconds.
                if (timeLeft > totalTime / 7)
                {
                    mainColor.fillAmount = fillSlider();
                }
                else
                {
                    endSecurityGuad.gameObject.SetActive(true);
                    startAnimation = true;
                    mainColor.gameObject.SetActive(false);
                    DangerColor.gameObject.SetActive(true);
                    DangerColor.fillAmount = fillSlider();


                }
            }
            else
            {
                Debug.Log("End Game");

                if (!dataSentAlready)
                {
                    // SendMessage calls drawGame on the components of the main camera's
                    // GameObject.
                    Camera.main.SendMessage("drawGame");
                    dataSentAlready = true;
                }
            }

            // startAnimation is never cleared here, so every frame that is not frozen repeats the
            // input stop and moves the guard another 0.01 units, a speed that depends on the frame
            // rate.
            if (startAnimation)
            {
                Camera.main.SendMessage("stopTakingInput");
                endSecurityGuad.transform.position = Vector3.MoveTowards(endSecurityGuad.transform.position, new Vector3(0, 5f, 3), 0.01f);
            }



        }



    }


    public void pause(){
        Time.timeScale =0;
    }
    public void play(){
        Time.timeScale=1;
    }
  
    public void FreezTime()
    {
       
        
        freezTime = true;
        StartCoroutine(UnfreezTime());

    }

    IEnumerator UnfreezTime()
    {
        
        
        mainColor.gameObject.SetActive(false);
        DangerColor.gameObject.SetActive(true);
        DangerColor.fillAmount = mainColor.fillAmount;
        // WaitForSeconds uses scaled time, so while pause has set timeScale to 0 the freeze also
        // stays in place.
        yield return new WaitForSeconds(10);
        freezTime = false;
        mainColor.gameObject.SetActive(true);
        DangerColor.gameObject.SetActive(false);
    }

}
