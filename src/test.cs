/*
 * Tracks a selection from one dot to another. A mouse press on an object whose name contains "dot"
 * stores it as firstDot and starts selecting. From then on, each frame hit-tests under the cursor
 * until it is over a dot with a different name, which ends the selection.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    public GameObject verticalLine;
    public GameObject horizontalLine;


    private bool startSelection;
    private GameObject firstDot;
    private GameObject secoundDot;



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // This is true only on the frame of the press. Releasing the button does not end the
        // selection; only reaching another dot does.
        if (Input.GetMouseButtonDown(0))
        {
            GameObject hitObject = SelectWithTouch();

            if (hitObject != null)
            {
                if (hitObject.name.Contains("dot"))
                {
                    firstDot = hitObject;
                    startSelection = true;

                }
            }

        }

        if (startSelection)
        {
            SelectWithTouchTWo();
        }

    }

    GameObject SelectWithTouch()
    {
        // A zero-length raycast at the cursor's world point works as a point hit test against 2D
        // colliders. It returns the hit object or null.
        Vector2 point = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero, 0);

        if (hit)
        {
            Debug.Log(hit.transform.name);
            return hit.transform.gameObject;
        }

        return null;

    }

    GameObject SelectWithTouchTWo()
    {
        Vector2 point = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero, 0);

        if (hit)
        {
            Debug.Log(hit.transform.name);
            if (hit.transform.name.Contains("dot"))
            {
                // Dots are compared by name, so hovering over firstDot itself keeps the selection
                // open.
                if (!firstDot.name.Equals(hit.transform.name))
                {
                    startSelection = false;
                }
             
            }

            return hit.transform.gameObject;
        }

        return null;

    }
}
