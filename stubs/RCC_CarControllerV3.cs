// Stand-in for the outside car-physics controller: only the speed (km/h) that the scripts read,
// set by the host that drives the bus.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
}
