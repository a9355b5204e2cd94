/*
 * Drains a fuel gauge over time, ends the game once it runs dry, and refills the gauge while the
 * vehicle waits at a fuel stop. Stopping inside a FuelStop trigger freezes the Rigidbody and
 * switches on the inside camera. If the saved Total_Cash is at least 100, it also charges 100 and
 * sets isFilling. Leaving the trigger clears isFilling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fuel_Manager : MonoBehaviour {

    public GameObject insideCam;
    public float insideCamActiveTime;
    public Image fuelImg;
    public float totalFuel;
    bool isFilling;
    bool isOver;
    bool isStoped;
    // Use this for initialization
    void Start () {
        insideCam = transform.Find("InsideCam").gameObject;
	}
	
	// Update is called once per frame
	void Update () {

        // The drain runs even while filling. With totalFuel 100, a full gauge empties in 100
        // seconds, and at a stop it rises at a net 0.130 - 0.01 = 0.12 per second.
        fuelImg.fillAmount -= (1 / totalFuel) * Time.deltaTime;
        
        if (isFilling)
        {
            if (fuelImg.fillAmount<1)
            {
                fuelImg.fillAmount += 0.130f * Time.deltaTime;
            }
            
        }
       
        if (!isOver&&fuelImg.fillAmount <= 0)
        {
            // isOver is never cleared, so GameOver fires at most once for each component.
            isOver = true;
            GameManager.instance.GameOver();
        }

        if (fuelImg.fillAmount <= 0.2f)
        {
            fuelImg.transform.parent.GetComponent<Animator>().Play("FuelEndAnim");
        }

	}
        

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag=="FuelStop"&&!isStoped&&GetComponent<RCC_CarControllerV3>().speed<1)
        {
            isStoped = true;
            GetComponent<Rigidbody>().isKinematic = true;
            StartCoroutine("Inside_Came_Active");
        }
    }

    IEnumerator Inside_Came_Active()
    {
        yield return new WaitForSeconds(1);
        insideCam.SetActive(true);
        if (PlayerPrefs.GetInt("Total_Cash") >= 100)
        {
            isFilling = true;
            PlayerPrefs.SetInt("Total_Cash", PlayerPrefs.GetInt("Total_Cash") - 100);
            
        }
        else
        { 
            GameManager.instance.NoCash();
        }
        yield return new WaitForSeconds(insideCamActiveTime);
        insideCam.SetActive(false);
        GetComponent<Rigidbody>().isKinematic = false;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "FuelStop")
        {
            isFilling = false;
            isStoped = false;
        }
    }
}
