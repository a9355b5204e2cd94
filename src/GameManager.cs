/*
 * Runs one level's UI and flow: it switches dialog panels, pauses or slows play through
 * Time.timeScale, counts down from m_leftTime and tracks car health, ending the level through
 * GameOver or LevelComplete. Awake publishes the component in the static instance so other scripts
 * can call DamagingCar, KilledPerson, LevelComplete and the rest. The isLC flag set by
 * LevelComplete stops the countdown and blocks a later GameOver from damage. Leaving the level
 * goes through the Loading or MainMenu scene, with the pnWait image made opaque first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject dailPause,dailGamePlay,dailGameOver,dialLevelComplete,dialNoCash,diaParkPouUp,pnWait,pnSetting,nextBtn,hrnBtn;
    public RectTransform msnPanel;
    public Text gameMsgs,CashTxt;
    Vector2 orgPos,newPos = new Vector2(0f,1500f);
    Image playerHealth;
    float currentHealth,totalHealth; 
    string lastMSg;
    public AudioClip horn,siren,btnSound;
    public AudioSource _audiosrc;
    public static GameManager instance;
    void Awake()
    {
        instance = this;
        TelneTroAds.Instance.HideBanner();
        TelneTroAds.Instance.ShowInterstitial();
    }
    void Start()
    {
        // Alpha is forced to 1 at once and then faded to 0 over 2 seconds, so the wait panel fades
        // out as the level starts; the true argument makes the fade ignore timeScale.
        pnWait.GetComponent<Image>().CrossFadeAlpha(1f, 0f, true);
        // Time.timeScale outlives scene loads, and BtnPause sets it to 0 while BtnMainMenu loads
        // without restoring it, so it is reset here.
        Time.timeScale = 1;
        pnWait.GetComponent<Image>().CrossFadeAlpha(0f, 2f, true);
        dailGamePlay.SetActive(true);
        currentHealth = 1f;
        totalHealth = 1f;
        msnPanel.gameObject.SetActive(true);
        orgPos = msnPanel.transform.position;
        // Invoke and the WaitForSeconds in HideMsnBrfLate both run on scaled time: while paused
        // the briefing stays up, and at the settings speed of 0.1 the 10 seconds last about 100
        // real seconds.
        Invoke("HideMsnBriefingNow", 10f);
    }
    IEnumerator HideMsnBrfLate()
    {
        yield return new WaitForSeconds(10f);
        HideMsnBriefingNow();
    }
    public void ShowMsnBriefing()
    {
        gameMsgs.text = string.Empty;
        gameMsgs.text = lastMSg;
        msnPanel.gameObject.SetActive(true);
        StartCoroutine(HideMsnBrfLate());
    }
    public void HideMsnBriefingNow()
    {
        msnPanel.gameObject.SetActive(false);
    }
    public void BtnPause()
    {
        Time.timeScale = 0f;
        dailPause.SetActive(true);
        dailGamePlay.SetActive(false);
        TelneTroAds.Instance.ShowInterstitial();
    }
    public void BtnResume()
    {
        Time.timeScale = 1f;
        dailGamePlay.SetActive(true);
        dailPause.SetActive(false);
    }
    public void NextBtn()
    {
        dialLevelComplete.SetActive(false);
        pnWait.GetComponent<Image>().CrossFadeAlpha(1f, 0f, true);
        pnWait.SetActive(true);
        Preferences.Instance.Level++;
        // UnlockLevel is raised only while below Levels.Length, so it never passes the number of
        // levels, while Level is raised on every press.
        if (Preferences.Instance.UnlockLevel < FindObjectOfType<LevelManager>().Levels.Length)
        {
            Preferences.Instance.UnlockLevel++;
        }

        SceneManager.LoadScene("Loading");
    }
    public void BtnMainMenu()
    {
        pnWait.GetComponent<Image>().CrossFadeAlpha(1f, 0f, true);
        pnWait.SetActive(true);
        SceneManager.LoadScene("MainMenu");
    }
    public void GameOver()
    {
        print("Game Over");
        dailGamePlay.SetActive(false);
        dailGameOver.SetActive(true);
        StartCoroutine(WaitGameOver());

    }
    IEnumerator WaitGameOver()
    {
        // A zero wait still defers the ad and wait panel by at least one frame, after the dialog
        // switch in GameOver.
        yield return new WaitForSeconds(0f);
        TelneTroAds.Instance.ShowInterstitial();
        pnWait.GetComponent<Image>().CrossFadeAlpha(1f, 0f, true);
        pnWait.SetActive(true);
    }
    public void BtnReplay()
    {
        SceneManager.LoadScene("Loading");
    }
    public void LevelComplete()
    {
        dailGamePlay.SetActive(false);
        dialLevelComplete.SetActive(true);
        isLC = true;
        // When Level equals 10 the next button is hidden, so NextBtn can't be pressed from that
        // level.
        if (Preferences.Instance.Level == 10)
        {
            nextBtn.SetActive(false);
        }

        StartCoroutine(WaitLevelComplete());
    }
    IEnumerator WaitLevelComplete()
    {
        yield return new WaitForSeconds(0f);
        TelneTroAds.Instance.ShowInterstitial();
    }
    public void NoCash()
    {
        dialNoCash.SetActive(true);
    }
    public void OkeyNoCash()
    {
        dialNoCash.SetActive(false);
    }
    public void BtnMoreGames()
    {
        TelneTroAds.Instance.MoreGamesBtn();
    }
    public void BtnRateGame()
    {
        TelneTroAds.Instance.RateUsBtn();
    }
    public void SettingBtn()
    {
        TelneTroAds.Instance.ShowBanner();
        // A scale of 0.1 slows play to a tenth rather than stopping it while settings are open.
        Time.timeScale = 0.1f;
        pnSetting.SetActive(true);
    }
    public void Setting_Hide_Btn()
    {
        TelneTroAds.Instance.HideBanner();
        pnSetting.SetActive(false);
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Steering, Arrows and Accelrometer each do the same as Setting_Hide_Btn: hide the banner,
    /// close settings and restore full speed.
    /// </summary>
    public void Steering()
    {
        TelneTroAds.Instance.HideBanner();
        pnSetting.SetActive(false);
        Time.timeScale = 1f;
    }
    public void Arrows()
    {
        TelneTroAds.Instance.HideBanner();
        pnSetting.SetActive(false);
        Time.timeScale = 1f;
    }
    public void Accelrometer()
    {
        TelneTroAds.Instance.HideBanner();
        pnSetting.SetActive(false);
        Time.timeScale = 1f;
    }
    /// <summary>
    /// With damage 0.3 per hit, three hits leave 0.1 and the fourth reaches -0.2, which triggers
    /// GameOver.
    /// </summary>
    public void DamagingCar(float damage)
    {
        currentHealth -= damage;
        // Health starts at 1, so damage is a fraction of full health; the hit that leaves it at or
        // below zero calls GameOver, unless the game is already over or the level complete.
        if (currentHealth <= 0 && !isLC && !dailGameOver.activeSelf)
        {
            
            GameOver();      
            return;
        }
    }
    public void KilledPerson()
    {
        lastMSg = "Oh no.. You hit a person";
        ShowMsnBriefing();
    }
    public void OkeyBtnParkPopUp()
    {
        diaParkPouUp.SetActive(false);
    }
    public float m_leftTime;
    public Text m_text;
    private void Update()
    {
        // The countdown runs only while time remains and the level isn't complete; Time.deltaTime
        // is scaled, so pausing stops it, and a level starting with m_leftTime at 0 has no timer.
        if (m_leftTime > 0 && !isLC)
        {
            m_leftTime -= Time.deltaTime;
            Minutes = GetLeftMinutes();
            Seconds = GetLeftSeconds();

            // For 125.4 seconds left this shows 2:05; the frame that takes the time to zero or
            // below calls GameOver once, since the outer check then fails.
            if (m_leftTime > 0)
                m_text.text = Minutes + ":" + Seconds.ToString("00");
            else
                GameOver();
        }
        // Cash is read from PlayerPrefs every frame, so changes saved elsewhere show without a
        // separate refresh.
        CashTxt.text = PlayerPrefs.GetInt("Total_Cash").ToString();
    }

    private float GetInitialTime()
    {
        return (Minutes * 60f) + Seconds;
    }
    private int GetLeftMinutes()
    {
        return Mathf.FloorToInt(m_leftTime / 60f);
    }
    private int GetLeftSeconds()
    {

        return Mathf.FloorToInt(m_leftTime % 60f);
    }
    bool isLC;
    int Minutes, Seconds;
    public void SirenPlay(Button btn)
    {
        // PlayOneShot lets siren and horn overlap on the one audio source.
        _audiosrc.PlayOneShot(siren);
    }
    public void HornPlay(Button btn)
    {
        _audiosrc.PlayOneShot(horn);
    }
}
