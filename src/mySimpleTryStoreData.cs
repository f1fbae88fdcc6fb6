/*
 * Collects spawned box objects, appending each one passed to storeData.
 */
using UnityEngine;
using System.Collections.Generic;

public class mySimpleTryStoreData : MonoBehaviour {
    public List<GameObject> listOfObject = new List<GameObject>();

    public void storeData(GameObject objectTest) {
        listOfObject.Add(objectTest);
    }

}
