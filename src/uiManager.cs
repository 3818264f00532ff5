/*
 * Handles the in-game buttons for pause, resume, restart, main menu and next level, and holds
 * static flags shared with other scripts. isNext tells MainMenu to open its level panel, and isMap
 * tracks an enlarged minimap. Pausing freezes Time.timeScale, with a one-second delay when the map
 * was open.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    public GameObject pausePanal;
    public static bool isNext, isStaring, isAccelrate, isMap;
    public GameObject MinMap,btn_map;
    GameObject Player;
    void Start()
    {
        isMap = false;
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }

        isNext = false;
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
     
    }

    public void fnc_Restart(){
		// Time.timeScale is global and persists across scene loads, so it is reset before
		// reloading.
		Time.timeScale=1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void fnc_MianMenu(){

		if (PlayerPrefs.GetInt("removeads") == 0) {
		}
			Time.timeScale=1;
			Application.LoadLevel(0);
	}
	
	public void pause(){
        // Pausing is refused once the level is complete or failed, or when
        // collisionManager.isEnemy is set.
        if (!collisionManager.isComplete && !collisionManager.isFailed && !collisionManager.isEnemy)
        {
            if (isMap)
            {
                MinMap.GetComponent<bl_MiniMap>().ToggleSize();
                isMap = false;

                if (PlayerPrefs.GetInt("removeads") == 0)
                {

                }
                pausePanal.SetActive(true);
                // Invoke runs on scaled time, which is still 1 here, so the freeze comes after one
                // second while the minimap shrinks.
                Invoke("time", 1);
            }
            else
            {
                if (PlayerPrefs.GetInt("removeads") == 0)
                {

                }
                pausePanal.SetActive(true);

                AdsManager.Instance.showUnityAdmob();
                Time.timeScale = 0;
            }
            
            btn_map.SetActive(false);

        }
	}

	public void fnc_Resume(){
        btn_map.SetActive(true);
        if (isMap)
        {
            isMap = false;
        }
        pausePanal.SetActive (false);
		Time.timeScale=1;
        // Drops the freeze still pending from pause's delayed time() call when resuming within
        // that second, then restores normal speed again a second later.
        CancelInvoke("time");
        Invoke("time1", 1);
    }
    public void fnc_next()
    {
        if (PlayerPrefs.GetInt("removeads") == 0)
        {

        }
        isNext = true;
        Time.timeScale = 1;
        // Returns to the menu scene before this one, and isNext makes it open on the level panel.
        Application.LoadLevel(Application.loadedLevel - 1);
    }

    /// <summary>
    /// Cycles three control modes: neither flag, then isStaring alone, then both, then back to
    /// neither.
    /// </summary>
    public void controlSwitch()
    {
        if (isStaring == false && isAccelrate == false)
        {
            isStaring = true;
        }
        else if (isAccelrate == false && isStaring == true)
        {
            isAccelrate = true;
        }
        else if (isAccelrate == true)
        {
            isStaring = false;
            isAccelrate = false;
        }
    }
    public void map()
    {
        if (isMap)
        {
            isMap = false;
        }
        else
        {
            isMap = true;
        }
    }
    
    void time()
    {
        Time.timeScale = 0;
    }
    void time1()
    {
        Time.timeScale = 1;
    }
    public void OK()
    {
        // This relies on a "Player"-tagged object with a collisionManager that Start found.
        Player.GetComponent<collisionManager>().OK();
    }
}
