/*
 * Tracks the passengers the vehicle carries. Touching a passenger-tagged object hides it, stores
 * it in the list and adds 20 to the saved Total_Cash. Stopping below speed 1 in a BusStop trigger
 * releases one random passenger at passengerOutPos and, half the time, a second one, marking each
 * as out. isStop allows only one release per stop visit, until the trigger is left.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Inside_Passengers : MonoBehaviour {

    public List<GameObject> passengers = new List<GameObject>();
    public Transform passengerOutPos;
    public  Text rPassenger;
    bool isStop;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The count is prefixed with "0", so 3 shows as "03" and 12 as "012".
        rPassenger.text = "0" + passengers.Count;
	}

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "passenger")
        {
            // Retagging first stops the same object from being counted again on later trigger
            // frames.
            other.gameObject.tag = "Untagged";
            other.gameObject.SetActive(false);
            passengers.Add(other.gameObject);
            PlayerPrefs.SetInt("Total_Cash",PlayerPrefs.GetInt("Total_Cash")+20);
        }

        if (other.gameObject.tag == "BusStop"&&GetComponent<RCC_CarControllerV3>().speed<1)
        {
            if (!isStop)
            {
                isStop = true;
                if (passengers.Count!=0)
                {
                    GameObject activePass = passengers[Random.Range(0, passengers.Count)];
                    passengers.Remove(activePass);
                    activePass.transform.position = passengerOutPos.position;
                    activePass.transform.rotation = passengerOutPos.rotation;
                    activePass.SetActive(true);
                    activePass.GetComponent<Passenger_Controller>().isOut = true;
                }
                int randomIndex = Random.Range(0, 2);
                // Random.Range with int bounds excludes the maximum, so it gives 0 or 1. The count
                // check matters when the first release has already emptied the list.
                if (randomIndex==1&&passengers.Count!=0)
                {
                    GameObject activePass = passengers[Random.Range(0, passengers.Count)];
                    passengers.Remove(activePass);
                    activePass.transform.position = passengerOutPos.position;
                    activePass.transform.rotation = passengerOutPos.rotation;
                    activePass.SetActive(true);
                    activePass.GetComponent<Passenger_Controller>().isOut = true;
                    
                }
            }
           
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "BusStop")
        {
            isStop = false;
        }
    }

}
