using UnityEngine;

/// <summary>
/// A closed box on the board and the side that owns it.
/// </summary>
public class MyBoxDataType
{
    public GameObject box;
    public Players player;

    public MyBoxDataType(GameObject box, Players player)
    {
        this.box = box;
        this.player = player;
    }
}
