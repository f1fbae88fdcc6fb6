using UnityEngine;

public class PowerUpsType  {
    public int x;
    public int y;
    public  string powerUpName;
    public  GameObject powerUpObject;

    public PowerUpsType(int x,int y,string powerUpName, GameObject powerUpObject) {
        this.x = x;
        this.y = y;
        this.powerUpName = powerUpName;
        this.powerUpObject = powerUpObject;
    }

}
