/*
 * Drives a vehicle-selection menu and the chain of menu canvases that follows it. Right and Left
 * only change the active index, and Update notices that the bus at that index is hidden. It then
 * hides every bus and spec panel, shows the chosen pair, and sets the arrows and price. Unlock
 * state is kept in PlayerPrefs under the CarsSet keys, with points under Total_Points, and is
 * mirrored in UnlockedCar. Navigation handlers set the shared clicked flag and start a black
 * camera fade whose callback starts a named coroutine; that coroutine swaps canvases and clears
 * clicked so the next button works.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class Spin : MonoBehaviour
{
    public float speed = 10.0f;
    /// <summary>
    /// Blocks repeated navigation clicks; each guarded handler sets it and the coroutine started by
    /// its fade clears it.
    /// </summary>
    private bool clicked;
    

    public GameObject[] Buses;
    /// <summary>
    /// active indexes Buses, busSpecs and Price together, so these arrays need matching lengths.
    /// </summary>
    public int active, Unlocked;
    public GameObject Lock;
    public GameObject[] busSpecs;

    public Text UHave, price;
    public int[] Price;
    public GameObject[] buttons;
    public GameObject BusSelectionCanvas, ColorSelectionCanvas, LevelSelectionCanvas, ModeSelectionCanvas, DayNightSelectionCanvas;
    
    private Renderer render;

    public GameObject UnlockRequest, ButtonLeft, ButtonRight, NtEnghCash;
    public ColorCorrectionCurves cam;
    public bool[] UnlockedCar;
    public string[] CarsSet;
    public AudioSource audio;
    public GameObject commingSoonDLg;
    void OnEnable()
    {
        // Hides the shared loading screen whenever this component becomes enabled.
        LoadingScreen46.hide();        
    }

    void Start()
    {
        clicked = false;

        // Both arrays hold five slots, so the UnlockedCar lookup in Update only works for active
        // values 0 to 4.
        UnlockedCar = new bool[5];
        CarsSet = new string[5];
        CarsSet[0] = "Unlocked1";
        CarsSet[1] = "Unlocked2";
        CarsSet[2] = "Unlocked3";
        CarsSet[3] = "Unlocked4";
        CarsSet[4] = "Unlocked5";

        price.text = Price[active].ToString();

        // The first vehicle is always owned; indexes 1 to 4 are read from saved flags and default
        // to locked.
        UnlockedCar[0] = true;
        UnlockedCar[1] = PlayerPrefsX.GetBool(CarsSet[1], false);
        UnlockedCar[2] = PlayerPrefsX.GetBool(CarsSet[2], false);
        UnlockedCar[3] = PlayerPrefsX.GetBool(CarsSet[3], false);
        UnlockedCar[4] = PlayerPrefsX.GetBool(CarsSet[4], false);

        // Resets Reverse, which the leaving handlers set to true.
        Animator animator = BusSelectionCanvas.GetComponent<Animator>();
        animator.SetBool("Reverse", false);

        Lock.SetActive(false);
        // GetInt returns 0 when Total_Points was never saved.
        UHave.text = PlayerPrefs.GetInt("Total_Points").ToString();
    }
    void Update()
    {

        // Runs every frame: a locked vehicle shows the lock and hides the action buttons, while an
        // owned one shows them and its price reads Own.
        if (UnlockedCar[active] == false)
        {
            Lock.SetActive(true);
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetActive(false);
            }

        }
        else
        {
            price.text = "Own";
            Lock.SetActive(false);
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetActive(true);
            }
        }

        // True right after Right or Left moves active to a hidden bus, so the full swap runs once
        // per change.
        if (!Buses[active].activeSelf)
        {
            // With five buses, active 4 hides the right arrow and active 0 hides the left one.
            if (active < Buses.Length - 1)
            {
                ButtonRight.SetActive(true);
            }
            else
            {
                ButtonRight.SetActive(false);
            }
            if (active > 0)
            {
                ButtonLeft.SetActive(true);
            }
            else
            {
                ButtonLeft.SetActive(false);
            }
            for (int i = 0; i < Buses.Length; i++)
            {
                Buses[i].SetActive(false);
              
                busSpecs[i].SetActive(false);
            }
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetActive(false);
            }

            Buses[active].SetActive(true);

            busSpecs[active].SetActive(true);

            // If this vehicle is unlocked, the next frame overwrites this with Own.
            price.text = Price[active].ToString();

        }


    }

    public void Right()
    {

        // Only moves the index; Update performs the visible swap on the next frame.
        if (active < Buses.Length - 1)
            active += 1;
        audio.Play();
    }
    public void Left()
    {
        if (active > 0)
            active -= 1;
        audio.Play();
    }
    /// <summary>
    /// Saves the choice, hides all buses and fades out; the fade callback runs start, which opens
    /// the colour canvas after one second. Unlike the other navigation handlers, it neither checks
    /// nor sets clicked.
    /// </summary>
    public void Customize()
    {
        audio.Play();
        PlayerPrefs.SetInt("Selected_Bus", active);
        for (int i = 0; i < Buses.Length; i++)
        {
            Buses[i].SetActive(false);

        }
        CameraFade.StartAlphaFade(Color.black, false, 2, 0.5f, () => { StartCoroutine("start"); });
        Animator animator = BusSelectionCanvas.GetComponent<Animator>();
        animator.SetBool("Reverse", true);
    }

    void loadLevelOnComplete()
    {
        StartCoroutine("start");
    }
    public void LevelSelectionToModeSelection()
    {
        // Guarded by clicked, so extra taps during the fade start no second transition until
        // StartModeSelection clears the flag.
        if (clicked == false)
        {
            clicked = true;
            audio.Play();
            CameraFade.StartAlphaFade(Color.black, false, 2, 0.5f, () => { StartCoroutine("StartModeSelection"); });
            Animator animator = LevelSelectionCanvas.GetComponent<Animator>();
            animator.SetBool("Reverse", true);

            PlayerPrefs.SetInt("Selected_Bus", active);
        }
    }
    //modeselection
    public void ModeSelectionToDayNightSelection()
    {
        if (clicked == false)
        {
            clicked = true;
            audio.Play();
            CameraFade.StartAlphaFade(Color.black, false, 1.5f, 0.5f, () => { StartCoroutine("StartDayNightSelection"); });
        }
    }
    public void BusSelectionToDayNightSelection()
    {
        if (clicked == false)
        {
            clicked = true;
            audio.Play();
            CameraFade.StartAlphaFade(Color.black, false, 3, 0.5f, () => { StartCoroutine("StartDayNightSelection"); });
            Animator animator = BusSelectionCanvas.GetComponent<Animator>();
            animator.SetBool("Reverse", true);
        }
    }

    //day night
    public void DayNightToModeSelectionDay()
    {
        if (clicked == false)
        {
            clicked = true;
            // Choosing day clears the saved Night_Mode flag, while the night button only shows the
            // coming-soon dialog.
            PlayerPrefsX.SetBool("Night_Mode", false);
            audio.Play();
            CameraFade.StartAlphaFade(Color.black, false, 2, 0.5f, () => { StartCoroutine("StartModeSelection"); });
        }
    }
    public void OKBtnCommingsoon() {
        audio.Play();
        commingSoonDLg.SetActive(false);
    } 
    public void DayNightToModeSelectionNight()
    { audio.Play();
        commingSoonDLg.SetActive(true);
    }
    public void DayNightToBusSelection()
    {
        if (clicked == false)
        {
            clicked = true;
            audio.Play();
            CameraFade.StartAlphaFade(Color.black, false, 2, 0.5f, () => { StartCoroutine("startBusSelection"); });
            Animator animator = BusSelectionCanvas.GetComponent<Animator>();
            animator.SetBool("Reverse", true);
        }
    }

    //normalmode
    public void NormalMode_Click()
    {
        if (clicked == false)
        {
            clicked = true;
            audio.Play();
            CameraFade.StartAlphaFade(Color.black, false, 2, 0.5f, () => { StartCoroutine("startLevelSelection"); });
        }
    }
    public void FreeMode_Click()
    {
        if (clicked == false)
        {
            clicked = true;
            audio.Play();
            CameraFade.StartAlphaFade(Color.black, false, 2, 0.5f, () => { StartCoroutine("StartFreeMode"); });
        }
    }
    
    public void GoToLevelSelection()
    {
        if (clicked == false)
        {
            clicked = true;
            audio.Play();
            CameraFade.StartAlphaFade(Color.black, false, 2, 0.5f, () => { StartCoroutine("startLevelSelection"); });

            Animator animator = BusSelectionCanvas.GetComponent<Animator>();
            animator.SetBool("Reverse", true);
            PlayerPrefs.SetInt("Selected_Bus", active);
        }
    }
    /// <summary>
    /// Reached from the confirmation that LockClick opens when points suffice. Deducts the price
    /// (800 points minus a 500 price leaves 300), saves the unlock flag and reloads indexes 1 to 4
    /// so that Update treats the vehicle as owned.
    /// </summary>
    public void UnlockRequest_Yes()
    {
        audio.Play();
        PlayerPrefs.SetInt("Total_Points", PlayerPrefs.GetInt("Total_Points") - Price[active]);
        PlayerPrefsX.SetBool(CarsSet[active], true);
        UnlockRequest.SetActive(false);
        UHave.text = PlayerPrefs.GetInt("Total_Points").ToString();
        Lock.SetActive(false);

        UnlockedCar[1] = PlayerPrefsX.GetBool(CarsSet[1], false);
        UnlockedCar[2] = PlayerPrefsX.GetBool(CarsSet[2], false);
        UnlockedCar[3] = PlayerPrefsX.GetBool(CarsSet[3], false);
        UnlockedCar[4] = PlayerPrefsX.GetBool(CarsSet[4], false);

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(true);
        }

    }
    public void UnlockRequest_No()
    {
        audio.Play();
        UnlockRequest.SetActive(false);
    }
    public void BusSelect_Back()
    {
        audio.Play();
        LoadingScreen46.show();
        // Shows the loading screen before loading the MainMenu scene by name.
        Application.LoadLevel("MainMenu");
    }
    public void LockOkClick()
    {
        audio.Play();

        NtEnghCash.SetActive(false);
    }
    public void LockClick()
    {
        audio.Play();
        // For example, 300 points against a 500 price shows the not-enough-cash panel; an equal or
        // larger total opens the unlock confirmation.
        if (PlayerPrefs.GetInt("Total_Points") < Price[active])
        {
            NtEnghCash.SetActive(true);
        }
        else
        {
            UnlockRequest.SetActive(true);
        }
    }
    /// <summary>
    /// Each coroutine is started by its name as a string, so renaming one breaks the matching
    /// StartCoroutine call.
    /// </summary>
    IEnumerator start()
    {
        yield return new WaitForSeconds(1f);
        clicked = false;
        BusSelectionCanvas.SetActive(false);
        ColorSelectionCanvas.SetActive(true);
    }
    IEnumerator startLevelSelection()
    {
        yield return new WaitForSeconds(0.4f);
        clicked = false;
        BusSelectionCanvas.SetActive(false);
        ModeSelectionCanvas.SetActive(false);
        DayNightSelectionCanvas.SetActive(false);
        LevelSelectionCanvas.SetActive(true);
    }
    IEnumerator StartModeSelection()
    {
        // A zero wait still yields, so the canvas switch happens on a later frame rather than
        // inside the fade callback.
        yield return new WaitForSeconds(0f);
        // Saves active again, so every path into mode selection stores the current vehicle.
        PlayerPrefs.SetInt("Selected_Bus", active);
        clicked = false;
        BusSelectionCanvas.SetActive(false);
        ModeSelectionCanvas.SetActive(true);
        LevelSelectionCanvas.SetActive(false);
        DayNightSelectionCanvas.SetActive(false);

    }
    IEnumerator StartDayNightSelection()
    {
        yield return new WaitForSeconds(0f);
        clicked = false;
        BusSelectionCanvas.SetActive(false);
        ModeSelectionCanvas.SetActive(false);
        LevelSelectionCanvas.SetActive(false);
        DayNightSelectionCanvas.SetActive(true);
    }
    IEnumerator StartFreeMode()
    {
        yield return new WaitForSeconds(0f);
        // Clears clicked before the FreeMode scene replaces this one.
        clicked = false;
        Application.LoadLevel("FreeMode");
    }
    IEnumerator startBusSelection()
    {
        // Reopens the bus canvas and hides the other three before re-enabling clicks.
        yield return new WaitForSeconds(0.4f);
        BusSelectionCanvas.SetActive(true);
        ModeSelectionCanvas.SetActive(false);
        DayNightSelectionCanvas.SetActive(false);
        clicked = false;
        LevelSelectionCanvas.SetActive(false);
    }
}
