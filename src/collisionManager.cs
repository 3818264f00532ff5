/*
 * Attached to the player's car, this component counts arrests when its trigger touches objects
 * tagged "enemyCar", raises a damage slider on "traffic" contacts, and runs the level-end screens.
 * An arrest freezes both rigidbodies, raises the player camera's depth, and after one second
 * either finishes the level or pauses for the next-enemy panel. That pause lasts until OK resumes
 * time and clears isCollid. Public static flags carry the arrest, complete and failed state so
 * other scripts can read it without a reference.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class collisionManager : MonoBehaviour
{

    /// <summary>
    /// Lets only one arrest count until OK clears it; while true, later enemy triggers still remove
    /// their minimap item but change no counts.
    /// </summary>
    public static bool isCollid;
    public Camera playerCam;
    public GameObject completePanal;
    public GameObject nextEnemyPanal;
    public GameObject Player;
    public GameObject map;
    public GameObject HUD;
    public GameObject lvlOverPanal;
    public GameObject MinMap;
    public GameObject btnMap;
    public Slider PlayerHealth;
    public Slider slid_Capture;
    public List<GameObject> EnemyCars;
    /// <summary>
    /// Counts arrests this level and also indexes EnemyCars to pick the next enemy to activate.
    /// </summary>
    public static int arrestedEnemy;
    GameObject currentEnemy;
    /// <summary>
    /// Copied from MainMenu.totalEnemy in Start and decremented per arrest; reaching zero or below
    /// ends the level.
    /// </summary>
    int total_enemy;
    public GameObject testingCars;
    public GameObject dramaScene;
    public GameObject mainCam;
    public static bool isComplete;
    public static bool isFailed;
    public static bool isEnemy;
    public GameObject RCCCanvas;
    public Text totalcoinsText;

    // Use this for initialization
    void Start()
    {
        HUD.SetActive(true);
        RCCCanvas.SetActive(true);
        mainCam.SetActive(true);
        // Static fields keep their values across scene reloads, so they are reset here.
        isEnemy = isFailed = isComplete = false;
        total_enemy = MainMenu.totalEnemy;
        arrestedEnemy = 0;
        HUD = GameObject.Find("HUD");
        isCollid = false;



    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "enemyCar")
        {
            currentEnemy = col.gameObject;
                col.GetComponent<bl_MiniMapItem>().DestroyItem(col);
                if (isCollid == false)
                {
                    // With three enemies, the first arrest gives arrestedEnemy 1 and total_enemy
                    // 2, so EnemyCars[1] is activated below.
                    arrestedEnemy++;
                    total_enemy--;
                    isCollid = true;
                    if (total_enemy <= 0)
                    {
                        playerCam.depth = 2;
                        lerp_cam.isLerp = true;
                        Player.GetComponent<Rigidbody>().isKinematic = true;
                        col.GetComponent<Rigidbody>().isKinematic = true;
                        if (UIManager.isMap == true)
                        {
                            // Shrinks the minimap if it was enlarged, so it is small before the
                            // end-of-arrest UI appears.
                            MinMap.GetComponent<bl_MiniMap>().ToggleSize();
                            UIManager.isMap = false;
                        }
                        Invoke("lvlComplete", 1f);
                    }
                    else
                    {
                        isEnemy = true;
                        playerCam.depth = 2;
                        lerp_cam.isLerp = true;
                        isCollid = true;
                        col.GetComponent<Rigidbody>().isKinematic = true;
                        Player.GetComponent<Rigidbody>().isKinematic = true;
                        EnemyCars[arrestedEnemy].SetActive(true);

                        if (UIManager.isMap == true)
                        {
                            MinMap.GetComponent<bl_MiniMap>().ToggleSize();
                            UIManager.isMap = false;
                        }
                        // Invoke uses scaled time, so the one-second delay passes before
                        // setDefaultCam sets timeScale to 0.
                        Invoke("setDefaultCam", 1f);

                    }
                }
            
        }
        if (col.gameObject.tag == "traffic")
        {
            Debug.Log("you are in ttrafficcollider");
            // The increase grows with the level: at level 3 each hit adds 15, so starting from 0
            // the seventh hit reaches 105 and fails the level.
            PlayerHealth.value += (MainMenu.current_lvl * 5);
            if (PlayerHealth.value >= 100f)
            {
                Debug.Log("you are in ttrafficc iffff");
                Player.GetComponent<Rigidbody>().isKinematic = true;
                col.GetComponent<Rigidbody>().isKinematic = true;
                if (UIManager.isMap == true)
                {
                    MinMap.GetComponent<bl_MiniMap>().ToggleSize();
                    UIManager.isMap = false;
                }
                Invoke("lvlFailed", 1f);
            }
        }

    }

    private void OnCollisionEnter(Collision col)
    {
        // This matches on the object's name, not its tag as the trigger handler does.
        if (col.gameObject.name == "traffic")
        {
            print(col.gameObject.name);
            Destroy(col.gameObject);
        }
    }
    public void setDefaultCam()
    {
        playerCam.depth = 0;
        nextEnemyPanal.SetActive(true);
        currentEnemy.SetActive(false);
        Player.GetComponent<Rigidbody>().isKinematic = false;
        // The game stays frozen here until OK sets timeScale back to 1.
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Resumes play after the next-enemy panel and clears isCollid, so the next enemy trigger can
    /// count.
    /// </summary>
    public void OK()
    {
        if (UIManager.isMap == true)
        {
            MinMap.GetComponent<bl_MiniMap>().ToggleSize();
            UIManager.isMap = false;
        }
        isEnemy = false;
        nextEnemyPanal.SetActive(false);

        Time.timeScale = 1f;
        isCollid = false;
    }
    public void fnc_HUD()
    {
    }
    public void lvlComplete()
    {
        mainCam.SetActive(false);
        btnMap.SetActive(false);
        isComplete = true;
        // A stored level of 10 becomes 11, while 11 or higher wraps to 0.
        if (PlayerPrefs.GetInt("lvl") <= 10)
        {
            PlayerPrefs.SetInt("lvl", PlayerPrefs.GetInt("lvl") + 1);
        }
        else
        {
            PlayerPrefs.SetInt("lvl", 0);
        }
        drama();
        RCCCanvas.SetActive(false);
        HUD.SetActive(false);
     
        // Each completed level adds a flat 700 coins to the saved total.
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 700);
        totalcoinsText.text = PlayerPrefs.GetInt("coins").ToString();
        AdsManager.Instance.ShowInterstitail();
    }
    public void lvlFailed()
    {
        Time.timeScale = 0f;
       
        RCCCanvas.SetActive(false);
        HUD.SetActive(false);
        dramaScene.SetActive(false);
        mainCam.SetActive(true);
        btnMap.SetActive(false);

        isFailed = true;

        lvlOverPanal.SetActive(true);
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Swaps the testingCars object for the cutscene object and shows the completion panel.
    /// </summary>
    public void drama()
    {
        testingCars.SetActive(false);
        dramaScene.SetActive(true);
        completePanal.SetActive(true);
    }
}
