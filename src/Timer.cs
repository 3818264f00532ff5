/*
 * Counts down a level from 250 seconds minus 10 per MainMenu.current_lvl and shows it as m:ss. On
 * expiry it marks collisionManager.isFailed, shows the level-over panel and freezes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	float total_time;
	public Text txt_time;
	public GameObject lvlOverPanal;
	bool lvlover;
    public GameObject MinMap;

	void Start () {
		lvlover = false;
		total_time=250f;
		total_time -= MainMenu.current_lvl * 10;

	}
	void LateUpdate () {
		if (total_time >= 0) {
			total_time -= Time.deltaTime;
		}
		// Casting to int truncates, so level 3 starts at 220 and shows "3:40"; a small negative
		// overshoot shows "0:00".
		txt_time.text =string.Format("{0}:{1:00}",(int)total_time/60,(int)total_time%60);
		// lvlover makes the expiry branch run only once.
		if(total_time <=0 && lvlover == false){
			if (PlayerPrefs.GetInt("removeads") == 0)
			{
				
			}
			collisionManager.isFailed = true;
            // An enlarged minimap is shrunk first, and the freeze is delayed two seconds through
            // map(); this path shows no interstitial.
            if (UIManager.isMap)
            {
                MinMap.GetComponent<bl_MiniMap>().ToggleSize();
                UIManager.isMap = false;
                lvlover = true;
                lvlOverPanal.SetActive(true);
                Invoke("map", 2);
            }
            else
            {
                lvlover = true;
                lvlOverPanal.SetActive(true);
                Time.timeScale = 0;
                AdsManager.Instance.ShowInterstitail();
            }
			
		}

	}
    void map()
    {
        Time.timeScale = 0;
    }
}
