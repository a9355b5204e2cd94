/*
 * Holds one flag per passenger, found set on one who got off.
 */
using UnityEngine;

public class Passenger_Controller : MonoBehaviour
{
    public bool isOut;
}
