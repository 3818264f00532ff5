/*
 * Runs the main-menu scene as a chain of panels: main, car showroom, criminal choice, level
 * choice, loading and quit. Start reads saved progress from PlayerPrefs: the highest unlocked
 * level, the chosen car, the sound flag, coins and a per-car unlock flag. Purchases and selections
 * are written back to the same keys. The static fields current_lvl, count and crCount outlive the
 * scene load, and Timer reads current_lvl to size the countdown. In the showroom, one spawned car
 * is kept in currentCar and indexed by count (0–3); showCar runs carLockCheck first, then swaps
 * the car.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public GameObject pnl_mainPnal, pnl_CarShowPnal, pnl_CriminalPanal, pnl_lvlPanal, pnl_loadingPanal,pnl_Quit;
	
	/// <summary>
	/// Level buttons by index. Start enables entries 0 through the saved "lvl" inclusive, so the
	/// array needs at least lvl+1 entries; with lvl 2, buttons 0, 1 and 2 become interactable.
	/// </summary>
	public GameObject[] lvlbtn;
	/// <summary>
	/// Set by fnc_lvlSlection just before the next scene loads; being static, it survives the load,
	/// and Timer subtracts 10 seconds per level from its countdown.
	/// </summary>
	public static int current_lvl;
	public static int totalEnemy;
	public Sprite soundOn,soundOff;
	public GameObject ShowRoom, Car1, Car2, Car3, Car4, nextBtn, prevBtn, currentCar, carLock2, carLock3, carLock4, BuyBtn
		, SelectBtn,noCoins,networkErrorPnal;
    public GameObject criminal1, criminal2, criminal3, crNext, crPrev, crimSelection;
	public Transform carInstatiatePos;
	public Text TotalCoins;
    public static  MainMenu instance;
    /// <summary>
    /// count is the showroom car index (0–3) and is seeded from "MyCar"; crCount is the criminal
    /// index (0–2) and is reset to 0 in each Start.
    /// </summary>
    public static int count, crCount;
	public GameObject Soff,Son;
	void Start () {	
		for(int i = 0; i<=PlayerPrefs.GetInt("lvl"); i++){
			lvlbtn[i].GetComponent<Button>().interactable=true;
		}
        // A missing "MyCar" key reads as 0, so a fresh install starts on the first car.
        count = PlayerPrefs.GetInt("MyCar");
        instance = this;
        crCount = 0;


        // A "sound" value of 0, or a missing key, means sound on; any other value pauses the
        // AudioListener and shows the off icon.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            AudioListener.pause = false;
			Soff.SetActive(false);
			Son.SetActive(true);
        }
        else
        {
            AudioListener.pause = true;
			Soff.SetActive(true);
			Son.SetActive(false);
        }

        // UIManager.fnc_next sets isNext before returning to this scene, so the player lands on
        // the level panel instead of the main panel.
        if (UIManager.isNext)
        {
            pnl_mainPnal.SetActive(false);
            pnl_lvlPanal.SetActive(true);
        }
        AdsManager.Instance.showBanner();
    }

    void Update()
    {
        // The coin label is rewritten every frame, so changes from CarBuy or reward appear without
        // an explicit refresh; CarBuy parses this label back into a number.
        TotalCoins.text = PlayerPrefs.GetInt("coins").ToString();
    }
    public void fnc_Play(){
		pnl_mainPnal.SetActive(false);
		pnl_lvlPanal.SetActive(true);
	}
	public void fnc_lvlSlection(int i){
		current_lvl=i;
		pnl_loadingPanal.SetActive(true);
		if (PlayerPrefs.GetInt("removeads") == 0)
		{
			
		}
		AdsManager.Instance.hideBanner();
		// The gameplay scene is expected right after this one in build order; UIManager.fnc_next
		// comes back with loadedLevel - 1.
		Application.LoadLevel (Application.loadedLevel + 1);
	}
	public void total_enemy(int i){
		totalEnemy=i;
	}

	public void Showroom()
    {
		pnl_mainPnal.SetActive (false);
		pnl_CarShowPnal.SetActive (true);
		nextBtn.SetActive(true);
		// The back button is hidden only on the first car.
		prevBtn.SetActive(count > 0);
		ShowRoom.SetActive (true);
		// Entering the showroom spawns the car that count points at (the last one selected or shown)
		// at the display point; showCar replaces it as count changes.
		showCar();

        AdsManager.Instance.ShowInterstitail();
    }
    /// <summary>
    /// Chooses the prefab for count, destroys the previous display car and spawns the new one at
    /// carInstatiatePos; a count outside 0–3 leaves the current car in place.
    /// </summary>
    public void showCar()
    {
        // Lock overlays and Buy/Select buttons are set before the car spawns so that they match
        // it.
        carLockCheck();
        if (count == 0)
        {
            Destroy(currentCar);
            currentCar = Instantiate(Car1, carInstatiatePos.position, carInstatiatePos.rotation) as GameObject;

        }
        else if (count == 1)
        {
            
            Destroy(currentCar);
            currentCar = Instantiate(Car2, carInstatiatePos.position, carInstatiatePos.rotation) as GameObject;
            prevBtn.SetActive(true);

        }
        else if (count == 2)
        {
            Debug.Log("cout 2");
            Destroy(currentCar);
            currentCar = Instantiate(Car3, carInstatiatePos.position, carInstatiatePos.rotation) as GameObject;
        }
        else if (count == 3)
        {
            Debug.Log("cout 3");
            Destroy(currentCar);
            currentCar = Instantiate(Car4, carInstatiatePos.position, carInstatiatePos.rotation) as GameObject;
            // Only the last car hides Next; for the other cars NextCar and PrevCar set the button
            // themselves.
            nextBtn.SetActive(false);
        }
    }
    /// <summary>
    /// The first car is always unlocked. For cars 1–3 the flags "car2", "car3" and "car4" equal to
    /// 1 mean owned; otherwise only that car's lock overlay is shown and Buy replaces Select.
    /// </summary>
    void carLockCheck()
    {
        if (count == 0)
        {
            carLock2.SetActive(false);
            carLock3.SetActive(false);
            carLock4.SetActive(false);

            BuyBtn.SetActive(false);
            SelectBtn.SetActive(true);
        }
        else if (count == 1)
        {
            if(PlayerPrefs.GetInt("car2") == 1)
            {
                carLock2.SetActive(false);
                carLock3.SetActive(false);
                carLock4.SetActive(false);

                BuyBtn.SetActive(false);
                SelectBtn.SetActive(true);

            }
            else
            {
                carLock2.SetActive(true);
                carLock3.SetActive(false);
                carLock4.SetActive(false);
                

                BuyBtn.SetActive(true);
                SelectBtn.SetActive(false);

            }


        }
        else if (count == 2)
        {
            if (PlayerPrefs.GetInt("car3") == 1)
            {
                carLock2.SetActive(false);
                carLock3.SetActive(false);
                carLock4.SetActive(false);

                BuyBtn.SetActive(false);
                SelectBtn.SetActive(true);


            }
            else
            {
                carLock2.SetActive(false);
                carLock3.SetActive(true);
                carLock4.SetActive(false);

                BuyBtn.SetActive(true);
                SelectBtn.SetActive(false);

            }
        }
        else if (count == 3)
        {
            if (PlayerPrefs.GetInt("car4") == 1)
            {
                carLock2.SetActive(false);
                carLock3.SetActive(false);
                carLock4.SetActive(false);

                BuyBtn.SetActive(false);
                SelectBtn.SetActive(true);


            }
            else
            {
                carLock2.SetActive(false);
                carLock3.SetActive(false);
                carLock4.SetActive(true);

                BuyBtn.SetActive(true);
                SelectBtn.SetActive(false);

            }
        }

    }
    /// <summary>
    /// The price grows with the index: 3500, 5500 and 7500 coins. Affordability is checked against
    /// the parsed label, but the deduction uses the stored value; with 4000 coins, buying car 1
    /// leaves 500 and sets "car2". Count 0 or too few coins opens the noCoins panel.
    /// </summary>
    public void CarBuy()
    {
        int myCoins = int.Parse(TotalCoins.text);
        networkErrorPnal.SetActive(false);
        if (count == 1 && myCoins >= 3500)
        {
            carLock2.SetActive(false);
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 3500);
            PlayerPrefs.SetInt("car2", 1);

            BuyBtn.SetActive(false);
            SelectBtn.SetActive(true);

            print("Unlock on 3500 coins");
        }
        else if (count == 2 && myCoins >= 5500)
        {
            carLock3.SetActive(false);
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 5500);
            PlayerPrefs.SetInt("car3", 1);

            BuyBtn.SetActive(false);
            SelectBtn.SetActive(true);
            print("Unlock on 5500 coins");

        }
        else if (count == 3 && myCoins >= 7500)
        {
            carLock4.SetActive(false);
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 7500);

            BuyBtn.SetActive(false);
            SelectBtn.SetActive(true);
            PlayerPrefs.SetInt("car4", 1);

			print("Unlock on 7500 coins");

        }
        else
        {
            noCoins.SetActive(true);
        }
    }
    public void OK()
    {
        noCoins.SetActive(false);
    }
    /// <summary>
    /// Saves the shown car as "MyCar" and removes the display car before moving to the criminal
    /// panel.
    /// </summary>
    public void CarSelect()
    {
      pnl_CarShowPnal.SetActive(false);
        pnl_CriminalPanal.SetActive(true);
        ShowRoom.SetActive(false);
        crimSelection.SetActive(true);
        Destroy(currentCar);
        PlayerPrefs.SetInt("MyCar", count);

    }
    /// <summary>
    /// Count is not clamped here; staying within 0–3 depends on Next being hidden at index 3. After
    /// the increment, 1–2 shows both arrows and 3 hides Next.
    /// </summary>
    public void NextCar()
    {
        noCoins.SetActive(false);
        networkErrorPnal.SetActive(false);
        count = count + 1;
        if (count >= 0 && count <= 2)
        {
            Debug.Log("back");
            nextBtn.SetActive(true);
            prevBtn.SetActive(true);
        }
        else
        {
           
            nextBtn.SetActive(false);
            prevBtn.SetActive(true);

        }
        showCar();
    }

    /// <summary>
    /// This mirrors NextCar: after the decrement, 1–3 shows both arrows, and anything lower hides
    /// Prev so that count stops at 0.
    /// </summary>
    public void PrevCar()
    {
        networkErrorPnal.SetActive(false);
        noCoins.SetActive(false);
        count = count - 1;
      
        if (count >= 1 && count <= 3)
        {
            Debug.Log("back");
            prevBtn.SetActive(true);
            nextBtn.SetActive(true);
        }
        else
        {
            prevBtn.SetActive(false);
            nextBtn.SetActive(true);

        }
        showCar();
    }


    /// <summary>
    /// Leaves the showroom without saving; the "MyCar" value from the last CarSelect stays.
    /// </summary>
    public void Carback1()
    {
		if (PlayerPrefs.GetInt("removeads") == 0)
        {
		}
	
		Destroy(currentCar);
		ShowRoom.SetActive(false);
		pnl_CarShowPnal.SetActive(false);
		pnl_mainPnal.SetActive(true);
	}

  
    /// <summary>
    /// Shows only the criminal at crCount. Next is hidden at index 2 and Prev at index 0. The arrow
    /// not touched in a branch keeps its previous state, so going from 0 to 1 re-shows both.
    /// </summary>
    public void ShowCriminalPanel()

    {
		ShowRoom.SetActive(false);
		crimSelection.SetActive(true);
        if (crCount == 0)
        {
          
            criminal1.SetActive(true);
            criminal2.SetActive(false);
            criminal3.SetActive(false);
  
            crPrev.SetActive(false);
        }
        else if (crCount == 1)
        {
            criminal1.SetActive(false);
            criminal2.SetActive(true);
            criminal3.SetActive(false);
            crNext.SetActive(true);
            crPrev.SetActive(true);
        }
        else if (crCount == 2)
        {
            criminal1.SetActive(false);
            criminal2.SetActive(false);
            criminal3.SetActive(true);
            crNext.SetActive(false);
        }
		
        AdsManager.Instance.showUnityAdmob();
	}
    public void criminalNxtBtn()
    {

        // crCount stays within 0–2 only because the matching arrow is hidden at each end.
        crCount++;
        ShowCriminalPanel();
    }
    public void criminalPreBtn()
    {

        crCount--;
        ShowCriminalPanel();
    }
    /// <summary>
    /// Moves on to the level panel; the criminal choice stays only in the static crCount and is not
    /// written to PlayerPrefs.
    /// </summary>
    public void crSelect()
    {
        pnl_CriminalPanal.SetActive(false);
        pnl_lvlPanal.SetActive(true);

        AdsManager.Instance.ShowInterstitail();
    }
    public void back()
    {
        pnl_lvlPanal.SetActive(false);
        pnl_CriminalPanal.SetActive(true);
        crimSelection.SetActive(true);
    }

    //sound 
    public void switchSound()
    {
		// Flips the saved flag and the listener together; Start here and UIManager.Start read the
		// same key when a scene loads.
		if (PlayerPrefs.GetInt("sound") == 0) {
			PlayerPrefs.SetInt ("sound", 1);
			AudioListener.pause = true;
			Son.SetActive (false);
			Soff.SetActive (true);
		}
		else
		{
			PlayerPrefs.SetInt("sound", 0);
			AudioListener.pause = false;
				Soff.SetActive (false);
			Son.SetActive (true);
		}
    }
    public void criminalPnl_Back()
    {
        // CarSelect destroyed the display car, so going back has to spawn the selected one again.
        prevBtn.SetActive(count > 0);
        showCar();
        pnl_CriminalPanal.SetActive(false);
        pnl_CarShowPnal.SetActive(true);
 
        ShowRoom.SetActive(true);
        crimSelection.SetActive(false);
    }
    
    public void watchVideo()
    {
        Debug.Log("WatchVideo Function");
       
    }
    /// <summary>
    /// Grants 300 coins straight into PlayerPrefs and closes both coin-related popups.
    /// </summary>
    public void reward()
    {
        Debug.Log("reward Function");
        noCoins.SetActive(false);
        networkErrorPnal.SetActive(false);
        PlayerPrefs.SetInt("coins",PlayerPrefs.GetInt("coins") + 300);
    }
    /// <summary>
    /// Swaps the network-error popup back for the not-enough-coins popup.
    /// </summary>
    public void OkayCoins()
    {
        networkErrorPnal.SetActive(false);
        noCoins.SetActive(true);
    }
    public void Quit()
    {
        
        Application.Quit();
        print("quit");
    }

	public void NewQuit()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Cancels quitting by swapping the quit panel back for the main panel.
	/// </summary>
	public void No()
	{
		pnl_Quit.SetActive (false);
		pnl_mainPnal.SetActive (true);
	}

    /// <summary>
    /// Opens the quit-confirmation panel in place of the main panel and requests an ad; NewQuit or
    /// No closes the panel.
    /// </summary>
    public void onQuit()
    {
		if (PlayerPrefs.GetInt("removeads") == 0) 
		{

		}
		pnl_Quit.SetActive (true);
		AdsManager.Instance.showUnityAdmob();

		pnl_mainPnal.SetActive (false);
	}

    /// <summary>
    /// Opens fixed store or web pages in the device's browser or store app.
    /// </summary>
    public void Rate()
    {

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lz.highway.police.chase.car.racing.games");

    }
    public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Placeholder+Games");
    }
    public void PrivacyPolicy()
    {
        Application.OpenURL ("https://sites.google.com/view/lorsatra/home");
    }
}
