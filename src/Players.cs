/*
 * Names the two player sides, Blue and Red.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public enum Players
{
    Blue,
    Red


}
