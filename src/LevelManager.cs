/*
 * Holds the scene's level objects, filled by the host with Level1 to Level10.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject[] Levels;
}
