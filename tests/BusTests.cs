/*
 * Exercises the bus's scripts in a freshly loaded game scene: fuel drain and its warning,
 * refuelling at a fuel stop, boarding and getting off at a bus stop. Each test reaches the bus,
 * its fuel image and its passenger script through the fields, delivers triggers through Trigger,
 * and lets time pass with Engine.Run at 30 frames a second.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BusTests
{
    /// <summary>
    /// xUnit makes a new instance for each test and field initializers run in order, so this one
    /// reloads the scene before the lookups below.
    /// </summary>
    GameManager gm = GameScreenTests.Open("GamePlay");
    GameObject bus = Object.FindObjectOfType<Fuel_Manager>().gameObject;
    Image fuel = Object.FindObjectOfType<Fuel_Manager>().fuelImg;
    Inside_Passengers inside = Object.FindObjectOfType<Inside_Passengers>();

    // Delivers a trigger to the bus for one frame, as the physics would.
    void Trigger(string message, GameObject other)
    {
        bus.SendMessage(message, other.GetComponent<Collider>());
        Engine.Frame();
    }

    GameObject Tagged(string tag) => Engine.objects.Find(g => g.tag == tag);

    [Fact]
    public void FuelDrainsInTotalFuelSecondsWarnsAtAFifthAndEndsTheGameOnce()
    {
        // 300 frames at 1/200 of the tank per second should leave 0.95, with the warning animation
        // not yet played.
        Engine.Run(10f);
        Assert.Equal(1f - 10f / 200f, fuel.fillAmount, 3);
        Assert.Null(fuel.transform.parent.GetComponent<Animator>().state);
        // 0.2 is a fifth of the tank; the one frame that follows must start FuelEndAnim.
        fuel.fillAmount = 0.2f;
        Engine.Frame();
        Assert.Equal("FuelEndAnim", fuel.transform.parent.GetComponent<Animator>().state);
        fuel.fillAmount = 0f;
        Engine.Run(1f);
        Assert.True(gm.dailGameOver.activeSelf);
        // One interstitial comes from the level start and one from the game over; the extra second
        // at zero must not add a third.
        Assert.Equal(2, TelneTroAds.Instance.asked.FindAll(a => a == "ShowInterstitial").Count);
    }

    [Fact]
    public void HaltedAtAFuelStopTheBusIsHeldPaysOnceAndFillsUntilItLeaves()
    {
        var stop = Tagged("FuelStop");
        var cam = bus.transform.Find("InsideCam").gameObject;
        PlayerPrefs.SetInt("Total_Cash", 250);
        bus.GetComponent<RCC_CarControllerV3>().speed = 5f;
        // Moving at 5, the stop leaves the bus free; only a halt makes the Rigidbody kinematic.
        Trigger("OnTriggerStay", stop);
        Assert.False(bus.GetComponent<Rigidbody>().isKinematic);
        bus.GetComponent<RCC_CarControllerV3>().speed = 0f;
        Trigger("OnTriggerStay", stop);
        Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
        Engine.Run(1.5f);
        Assert.True(cam.activeSelf);
        Assert.Equal(150, PlayerPrefs.GetInt("Total_Cash"));
        fuel.fillAmount = 0.5f;
        Engine.Run(2f);
        // Refuelling adds 0.13 a second less the normal drain of 1/200: 0.5 + 2 × 0.125 = 0.75.
        Assert.Equal(0.5f + 2f * (0.13f - 1f / 200f), fuel.fillAmount, 3);
        Engine.Run(1f);
        Assert.False(cam.activeSelf);
        Assert.False(bus.GetComponent<Rigidbody>().isKinematic);
        // A second stay on the same visit charges nothing; after leaving, the gauge drains again.
        Trigger("OnTriggerStay", stop);
        Engine.Run(2f);
        Assert.Equal(150, PlayerPrefs.GetInt("Total_Cash"));
        Trigger("OnTriggerExit", stop);
        float filled = fuel.fillAmount;
        Engine.Run(1f);
        Assert.True(fuel.fillAmount < filled);

        PlayerPrefs.SetInt("Total_Cash", 50);
        // With 50 in hand, less than the 100 charged above, the dialog opens and nothing is paid
        // or filled.
        Trigger("OnTriggerStay", stop);
        Engine.Run(1.5f);
        Assert.True(gm.dialNoCash.activeSelf);
        Assert.Equal(50, PlayerPrefs.GetInt("Total_Cash"));
        Assert.True(fuel.fillAmount < filled);
    }

    [Fact]
    public void APassengerBoardsOnceForTwentyCash()
    {
        var passenger = Tagged("passenger");
        Trigger("OnTriggerStay", passenger);
        Trigger("OnTriggerStay", passenger);
        Assert.False(passenger.activeSelf);
        Assert.Equal(new[] { passenger }, inside.passengers);
        // Two stays board one passenger: 20 cash starting from the empty PlayerPrefs, and the
        // count is shown with two digits.
        Assert.Equal(20, PlayerPrefs.GetInt("Total_Cash"));
        Assert.Equal("01", inside.rPassenger.text);
    }

    [Fact]
    public void HaltedAtABusStopOneOrTwoPassengersGetOffOnceAVisit()
    {
        var stop = Tagged("BusStop");
        Trigger("OnTriggerStay", stop);
        Trigger("OnTriggerExit", stop);
        for (int i = 0; i < 3; i++) Trigger("OnTriggerStay", Tagged("passenger"));
        bus.GetComponent<RCC_CarControllerV3>().speed = 5f;
        Trigger("OnTriggerStay", stop);
        Assert.Equal(3, inside.passengers.Count);
        bus.GetComponent<RCC_CarControllerV3>().speed = 0f;
        Trigger("OnTriggerStay", stop);
        int left = inside.passengers.Count;
        // One or two get off, so the count drops from 3 to 2 or 1; the one off is shown again at
        // passengerOutPos.
        Assert.InRange(left, 1, 2);
        var off = Engine.objects.Find(g => g.GetComponent<Passenger_Controller>() is Passenger_Controller p && p.isOut);
        Assert.True(off.activeSelf);
        Assert.Equal(inside.passengerOutPos.position, off.transform.position);
        Trigger("OnTriggerStay", stop);
        Assert.Equal(left, inside.passengers.Count);
    }
}
