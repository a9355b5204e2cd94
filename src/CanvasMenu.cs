/*
 * Drives the start menu by switching which panel object is active in response to button callbacks,
 * playing buttonSound on every press. Start shows the main panel and hides the vehicle and level
 * panels. Play moves from the main panel to the vehicle panel, and Next moves from the vehicle
 * panel to the level panel. The exit panel swaps with the main panel. Some buttons also call into
 * TelneTroAds.Instance for banners, interstitials, rating, more games and ad removal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CanvasMenu : MonoBehaviour {

    public GameObject dailMainMenu;
    public GameObject dailExit;
    public GameObject dailLevelSelection;
    public GameObject dialVehicleSelection;
    public GameObject loading;

    AudioSource audioSource;
    public AudioClip buttonSound;

    /// <summary>
    /// Set in Awake so other scripts can reach the menu; any later CanvasMenu that wakes replaces
    /// it.
    /// </summary>
    public static CanvasMenu instance;

    void Awake()
    {
        instance = this; 
    }

    void Start () {

        // Fetched in Start, so every button handler needs an AudioSource on this same object;
        // without one, PlayOneShot throws a NullReferenceException.
        audioSource = GetComponent<AudioSource>();
        // damit alle mit der gleichen Zeit beginnen
        Time.timeScale = 1;
        // Menüs, dial = Main Menu, dailExit...
        dailMainMenu.SetActive(true);
        dialVehicleSelection.SetActive(false);
        dailLevelSelection.SetActive(false);

        TelneTroAds.Instance.ShowBanner();
    }


    public void BtnPlay()
    {
        audioSource.PlayOneShot(buttonSound);
        dailMainMenu.SetActive(false);
        dialVehicleSelection.SetActive(true);
    }

    public void VehicleBackBtn()
    {
        audioSource.PlayOneShot(buttonSound);
        dailMainMenu.SetActive(true);
        dialVehicleSelection.SetActive(false);
    }
    public void VehicleNextBtn()
    {
        audioSource.PlayOneShot(buttonSound);
        dialVehicleSelection.SetActive(false);
        dailLevelSelection.SetActive(true);
    }



    public void BtnExit()
    {
        audioSource.PlayOneShot(buttonSound);
        dailMainMenu.SetActive(false);
        dailExit.SetActive(true);
    }

    public void BtnMainMenu()
    {
        audioSource.PlayOneShot(buttonSound);
        // Goes back from the level panel to the vehicle panel, not to the main panel, and shows an
        // interstitial on the way.
        dialVehicleSelection.SetActive(true);

        dailLevelSelection.SetActive(false);

        TelneTroAds.Instance.ShowInterstitial();
    }

    public void RateNow()
    {
        audioSource.PlayOneShot(buttonSound);
        TelneTroAds.Instance.RateUsBtn();
    }
    public void MoreGames()
    {
        audioSource.PlayOneShot(buttonSound);
        TelneTroAds.Instance.MoreGamesBtn();
    }

    public void BtnExitYes()
    {
        audioSource.PlayOneShot(buttonSound);
        Application.Quit();
    }
    public void BtnExitNo()
    {
        audioSource.PlayOneShot(buttonSound);
        dailMainMenu.SetActive(true);
        dailExit.SetActive(false);
    }

    public void BtnSound()
    {
        audioSource.PlayOneShot(buttonSound);

    }
    public void Remove_Ads_btn()
    {
        audioSource.PlayOneShot(buttonSound);
        TelneTroAds.Instance.Remove_Ads_Btn();

    }
	

}
