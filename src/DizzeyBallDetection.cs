using UnityEngine;

/// <summary>
/// The dizzy ball's own script: flies toward direction, the opponent's detection point, and is
/// gone once it gets there.
/// </summary>
public class DizzeyBallDetection : MonoBehaviour
{
    public Vector3 direction;
    public float speed = 10;

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, direction, speed * Time.deltaTime);
        if (transform.position == direction)
        {
            Destroy(gameObject);
        }
    }
}
