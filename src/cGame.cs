/*
 * Runs one race. Start builds the level for cBikeGlobal.m_currentLevel and spawns the player as
 * racer 0 plus AI racers; Update then drives a state machine from prepare through countdown and
 * race to race over. Racer 0 is the camera target and the reference for place, progress bar, nitro
 * display and sounds. Racers flagged for reset are destroyed and rebuilt near their last position
 * by createBike. After the race, the result window, saved progress and bike unlock are settled
 * once, and the on* handlers change scenes through Application.LoadLevel.
 */
using UnityEngine;
using System.Collections.Generic;


public class cGame : MonoBehaviour
{
    public cLevelGenerator m_lvlGenerator;
    public Transform m_UIObject;
    public GameObject[] m_carsPrefabs;
    public UILabel m_placeLabel;

    public GameObject m_windowLevelDone;
    public GameObject m_windowLevelFail;
    public GameObject m_windowGameDone;
    public GameObject m_windowPause;

    public UISlider m_progressBar;
    public UISlider m_nitroBar;

    public GameObject m_racerMarkerPrefab;
    public GameObject m_playerMarkerPrefab;

    public GameObject m_counter;
    public GameObject[] m_conditionMessagies;

    public GameObject m_nitroHelpMessage;

    /// <summary>
    /// Modes run in declared order, and each advances only from its own update method, except for
    /// the F2+O shortcut in Update.
    /// </summary>
    enum eGameMode{ ePREPARE, eCOUNTDOWN, eRACE, eRACEOVER};

    CarController2D[] m_racers;
    GameObject[] m_racerMarkersUI;
   
    eGameMode m_mode;
    int m_lvlIndex;
    int m_placeToWin;

    int m_count;
    float m_countTime;

    float m_timeFromStart;

    int m_playerPlace = 0;

    float m_raceTime = 0f;

    public TweenColor m_nitroGUIColorEffect;
    public TweenScale m_nitroGUIScaleEffect;

    public AudioClip[] m_ramSounds;
    public AudioClip[] m_dieSounds;
    public AudioClip m_nitroReady;


    AudioSource m_ramSndSource;

    /// <summary>
    /// Seconds racer 0 has been airborne; it is set back to 0 on every grounded frame.
    /// </summary>
    float m_timePlayerFly = 0f;


    // Use this for initialization
    void Start()
    {


        m_lvlIndex = cBikeGlobal.m_currentLevel;
        // The level must be built first, because racer start positions are read from the generator
        // below.
        m_lvlGenerator.createLevel_LoadFromFile(m_lvlIndex, true);

        // Objects on layer 10 stop colliding with each other.
        Physics2D.IgnoreLayerCollision(10, 10);

        int playerBikeIndex = cBikeGlobal.m_curBikeIndex;

        // Holds sprite indices 1 to 9 minus the player's. Each AI racer takes one at random and
        // removes it, so AI bikes never repeat or match the player's.
        List<int> bikes = new List<int>();
        for (int i = 1; i <= 9; i++ )
        {
            if (i == playerBikeIndex) continue;

            bikes.Add(i);
        }

        int numRacers = getNumRacers(m_lvlIndex);

        m_racers = new CarController2D[numRacers];
        m_racerMarkersUI = new GameObject[numRacers];
        for (int i = 0; i < m_racers.Length; i++)
        {
            bool isPlayer = false;
            string name = "Racer #" + i + "_";

            cBikeParams bikeParams = generateBikeParams(m_lvlIndex, i, numRacers);

            int spriteIndex = 9;
            if (i == 0)
            {
                isPlayer = true;
                name = "Player_";
                // The player ignores the generated curve: max and min speed both become
                // m_playerMaxSpeed (20), and acceleration becomes m_playerAcc (50).
                bikeParams.m_maxSpeed = m_playerMaxSpeed;
                bikeParams.m_minSpeed = m_playerMaxSpeed;
                bikeParams.m_acc = m_playerAcc;

                spriteIndex = playerBikeIndex;
            }
            else
            {
                int rnd = Random.Range(0, bikes.Count);
                spriteIndex = bikes[rnd];
                bikes.RemoveAt(rnd);
            }

            Vector3 startPos = m_lvlGenerator.getStartVehicalPosition();
            // Racers line up 3.5 units apart along x with the player first, 3 units below the
            // generator's start point.
            startPos.x += i * 3.5f;
            startPos.y -= 3.0f;
            CarController2D racer = createBike(startPos, spriteIndex, isPlayer, name, bikeParams);
            // createBike marks racers active; this holds them still until the countdown reaches 4.
            racer.m_racer.m_isActive = false;

            m_racers[i] = racer;

            //create gui racer marker
            GameObject racerMarkerPrefab = m_racerMarkerPrefab;
            if (isPlayer) racerMarkerPrefab = m_playerMarkerPrefab;

            // Each marker clone sits under the template's parent and copies its position and
            // scale. The templates are hidden afterwards.
            m_racerMarkersUI[i] = Instantiate(racerMarkerPrefab) as GameObject;
            m_racerMarkersUI[i].transform.parent = racerMarkerPrefab.transform.parent;
            m_racerMarkersUI[i].transform.position = racerMarkerPrefab.transform.position;
            m_racerMarkersUI[i].transform.localScale = racerMarkerPrefab.transform.localScale;
            m_racerMarkersUI[i].name = name + "_Marker";
        }

        m_racerMarkerPrefab.SetActive(false);
        m_playerMarkerPrefab.SetActive(false);

        // The sorter receives the same array object, so bikes swapped in on respawn are visible to
        // it too.
        cCarSorter sort = gameObject.AddComponent<cCarSorter>();
        sort.m_cars = m_racers;

        m_mode = eGameMode.ePREPARE;

        m_count = 0;
        // The first countdown tick comes after 0.5 s and each later one after 1 s.
        m_countTime = 0.5f;

        m_nitroBar.sliderValue = m_racers[0].m_racer.m_nitro;
        Debug.Log("Start Level " + m_lvlIndex + " numRacers: " + numRacers + " Player bike: " + playerBikeIndex);

        m_ramSndSource = gameObject.AddComponent<AudioSource>();
        
        m_counter.SetActive(false);


        m_timeFromLastReset = 0f;

        analyticLevelStart();
    }

    private void analyticLevelStart()
    {
    }

    private void analyticLevelCompleted()
    {
    }

 

    void Update()
    {
        m_timeFromStart += Time.deltaTime;
         
        // Holding F2 and O together jumps straight to race over, with the player counted as first
        // once the 1 second wait ends.
        if (Input.GetKey(KeyCode.F2) && Input.GetKey(KeyCode.O))
        {
            m_mode = eGameMode.eRACEOVER;
            m_waitTime = 1f;

            m_playerPlace = 1;
        }
        
        switch (m_mode)
        {
            case eGameMode.ePREPARE:
                {
                    updatePrepare();
                }break;
            case eGameMode.eCOUNTDOWN:
                {
                    updateCountdown();
                }break;
                case eGameMode.eRACE:
                    {
                        updateRace();
                    }break;
                case eGameMode.eRACEOVER:
                    {
                        updateRaceOver();
                    }break;
        }

        //update camera
        float z = Camera.main.transform.position.z;
        // The camera follows racer 0 in x and y and keeps its own z.
        Vector3 camPos = m_racers[0].transform.position;
        camPos.z = z;
        Camera.main.transform.position = camPos;
                        
        if (m_racers[0].m_isGroundedMy)
        {
            // The ram sound plays on landing only after at least 0.15 s in the air, so short bumps
            // stay silent.
            if (m_timePlayerFly >= 0.15f)
            {
                //play ram sound
                m_ramSndSource.clip = m_ramSounds[Random.Range(0, m_ramSounds.Length)];
                m_ramSndSource.Play();
            }
            
            m_timePlayerFly = 0f;
        }
        else
        {
            m_timePlayerFly += Time.deltaTime;
        }

        
        // Nitro counts as full only at exactly 1. The ready sound plays on the first full frame,
        // while the color tween is still disabled, and not on every frame after that.
        if (m_racers[0].m_racer.m_nitro == 1f)
        {
            if (!m_nitroGUIColorEffect.enabled)
            {
                m_ramSndSource.clip = m_nitroReady;
                m_ramSndSource.Play();
            }

            m_nitroHelpMessage.SetActive(true);
            m_nitroGUIColorEffect.enabled = true;
            m_nitroGUIScaleEffect.enabled = true;
        }
        else
        {
            m_nitroHelpMessage.SetActive(false);
            m_nitroGUIColorEffect.enabled = false;
            m_nitroGUIScaleEffect.enabled = false;
        }



    }

    /// <summary>
    /// Shared by all racers, so at most one respawn happens per 0.5 s; another racer needing a
    /// reset waits for a later frame.
    /// </summary>
    float m_timeFromLastReset = 0f;
    void updateRace()
    {
        m_timeFromLastReset += Time.deltaTime;
        m_raceTime += Time.deltaTime;

        int playerID = 0;
        // Place starts at 1 and rises once for each racer strictly ahead of racer 0 in x, so two
        // bikes ahead gives place 3.
        m_playerPlace = 1;
        for (int i = 0; i < m_racers.Length; i++)
        {
            //update x pos band

            m_racers[i].m_racer.m_playerPosX = m_racers[playerID].transform.position.x;

            // A racer past the end line stops. When it is the player, the race ends and results
            // appear after the 1 second wait.
            if (m_racers[i].transform.position.x > m_lvlGenerator.getEndX())
            {
                m_racers[i].m_racer.m_isActive = false;

                if (i == playerID)
                {
                    m_mode = eGameMode.eRACEOVER;
                    m_waitTime = 1f;

                    
                }
            }

            //calc place
            if (m_racers[i].transform.position.x > m_racers[playerID].transform.position.x)
                m_playerPlace++; 

            //detect respawn
            if (m_racers[i].m_racer.m_isActive && m_racers[i].m_racer.m_isNeedReset
                && m_timeFromLastReset >= 0.5f)
            {
                m_timeFromLastReset = 0f;

                //reset racer
                bool isHuman = m_racers[i].m_racer.m_isHumanControl;
                int spriteIndex = m_racers[i].m_racer.m_spriteIndex;
                string name = m_racers[i].m_racer.m_name;
                
                Vector3 pos = m_racers[i].transform.position;
                pos.x += 1;
                pos.y += 5;
                cBikeParams bikeParams = m_racers[i].m_racer.m_bikeParams.clone();
                Destroy(m_racers[i].transform.parent.gameObject);

                m_racers[i] = createBike(pos, spriteIndex, isHuman, name, bikeParams);

                if (i == playerID)
                {
                    //play die sound
                    m_ramSndSource.clip = m_dieSounds[Random.Range(0, m_dieSounds.Length)];
                    m_ramSndSource.Play();

                }
            }

            //update gui icon pos
            float progress = (m_racers[i].transform.position.x - m_lvlGenerator.getStartX()) / (m_lvlGenerator.getEndX() - m_lvlGenerator.getStartX());
            if (progress < 0f) progress = 0f;
            if (progress > 1f) progress = 1f;

            Vector3 indPos = m_racerMarkersUI[i].transform.localPosition;
            indPos.x = lineInterpolate(0f, 0f, 1f, 448f, progress);

            m_racerMarkersUI[i].transform.localPosition = indPos;

            if (i == playerID) m_progressBar.sliderValue = progress;

        }
        
        m_placeLabel.text = m_playerPlace + "/" + m_racers.Length;

        m_nitroBar.sliderValue = m_racers[playerID].m_racer.m_nitro;


        // Escape toggles pause, and a timeScale of 0 serves as the paused flag.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Time.timeScale == 0f)
            {
                onResume();
            }
            else
            {
                onPause("");
            }
        }
    }

    /// <summary>
    /// Counted down only while positive, so the result block below runs once per race.
    /// </summary>
    float m_waitTime = 1f;
    void updateRaceOver()
    {
        for (int i = 0; i < m_racers.Length; i++)
        {
            if (m_racers[i].transform.position.x > m_lvlGenerator.getEndX())
            {
                m_racers[i].m_racer.m_isActive = false;
            }
        }

       
        if (m_waitTime > 0)
        {
            m_waitTime -= Time.deltaTime;
            if (m_waitTime <= 0)
            {
                // The player wins when their place is at most m_placeToWin. Level 30 shows the
                // game-done window and skips the unlock and save steps.
                if (m_playerPlace <= m_placeToWin)
                {
                    if (cBikeGlobal.m_currentLevel == 30)
                    {
                        m_windowGameDone.SetActive(true);
                    }
                    else
                    {

                        m_windowLevelDone.SetActive(true);

                        // A result of -1 means this level unlocks no bike. Otherwise that bike is
                        // shown in the result window and selected for the next race.
                        int openBikeIndex = cBikeGlobal.isOpenBike(m_lvlIndex);
                        if (openBikeIndex != -1)
                        {
                            GameObject bikeRef = m_windowLevelDone.transform.FindChild("StatsWin").FindChild("Bike" + openBikeIndex).gameObject;
                            bikeRef.SetActive(true);

                            cBikeGlobal.m_curBikeIndex = openBikeIndex;
                        }
                    

                        //save progress
                        int currentProgress = cBikeGlobal.loadProgress();
                        // Saved progress only ever increases.
                        if (currentProgress < m_lvlIndex)
                        {
                            cBikeGlobal.saveProgress(m_lvlIndex);

                        }
                    }

                }
                else
                {
                    m_windowLevelFail.SetActive(true);
                }
            }
            
        }

        m_progressBar.sliderValue = 1f;

    }

    void updateCountdown()
    {

        m_countTime -= Time.deltaTime;
        // Ticks fire at 0.5, 1.5, 2.5 and 3.5 s after the countdown begins. The fourth tick
        // activates every racer and switches to eRACE.
        if (m_countTime <= 0)
        {
            m_countTime = 1;

            m_count++;
            if (m_count == 4)
            {
                for (int i = 0; i < m_racers.Length; i++)
                {
                    m_racers[i].m_racer.m_isActive = true;
                }

                m_mode = eGameMode.eRACE;
            }
        }

        m_placeLabel.text = m_racers.Length + "/" + m_racers.Length;
        m_progressBar.sliderValue = 0;
    }

    void updatePrepare()
    {
        m_placeLabel.text = m_racers.Length + "/" + m_racers.Length;
        // After 0.5 s the win condition is set from the level: above 6 requires first place, 4 to
        // 6 a top-two finish, and anything lower a top-three finish. This repeats every frame
        // until the countdown starts.
        if (m_timeFromStart > 0.5f)
        {
            if (m_lvlIndex > 6)
            {
                m_conditionMessagies[0].SetActive(true);
                m_placeToWin = 1;
            }
            else if (m_lvlIndex > 3 && m_lvlIndex <= 6)
            {
                m_conditionMessagies[1].SetActive(true);
                m_placeToWin = 2;
            }
            else
            {
                m_conditionMessagies[2].SetActive(true);
                m_placeToWin = 3;
            }
        }


        // The countdown starts 2.5 s after the first Update.
        if (m_timeFromStart > 2.5f)
        {
            m_counter.SetActive(true);
            m_mode = eGameMode.eCOUNTDOWN;
        }
    }


    void onLevelDone()
    {
        analyticLevelCompleted();

        // Passing level 30 wraps back to level 1 and returns to the Menu scene; otherwise
        // GenerateLevel reloads for the next level.
        cBikeGlobal.m_currentLevel++;
        if (cBikeGlobal.m_currentLevel > 30)
        {
            cBikeGlobal.m_currentLevel = 1;
            Application.LoadLevel("Menu");
        }
        else
            Application.LoadLevel("GenerateLevel");

        
    }

    void onLevelFail()
    {
        // m_currentLevel is unchanged, so the same level is reloaded.
        Application.LoadLevel("GenerateLevel");
    }

    CarController2D createBike(Vector3 pos, int spriteIndex, bool isHuman, string name, cBikeParams p)
    {
        
        // spriteIndex is 1-based and clamped into the prefab array, so 0 maps to the first prefab
        // and 12 with nine prefabs maps to the last.
        int bindex = spriteIndex - 1;
        if (bindex < 0) bindex = 0;
        else if (bindex >= m_carsPrefabs.Length) bindex = m_carsPrefabs.Length - 1;

        GameObject bikePref = m_carsPrefabs[bindex];

        //clone bike pref
        bikePref = Instantiate(bikePref) as GameObject;
        bikePref.transform.position = pos;
        bikePref.transform.eulerAngles = new Vector3(0, 0, 0);
        bikePref.SetActive(true);

        //disable nitro FX
        bikePref.transform.FindChild("FX_Nitro").gameObject.SetActive(false);

        //set racer
        CarController2D car = bikePref.GetComponent<CarController2D>();
        car.m_isDead = false;

        cBikeAnim bikeAnim = bikePref.GetComponent<cBikeAnim>();
        bikeAnim.m_spriteIndex = spriteIndex;

        car.gameObject.name = name;
        // Human control gets a cRacerHuman and anything else gets a cRacerAI.
        if (isHuman)
            car.m_racer = new cRacerHuman();
        else
            car.m_racer = new cRacerAI();

        car.m_racer.m_isHumanControl = isHuman;
        car.m_racer.m_spriteIndex = spriteIndex;
        car.m_racer.m_name = name;
        car.m_racer.m_isActive = true;
        car.m_racer.m_isNeedReset = false;
        // The racer stores its own copy, so later changes to p do not reach it.
        car.m_racer.m_bikeParams = p.clone();
    
        car.MaxSpeed = car.m_racer.m_bikeParams.m_maxSpeed;
        car.Acceleration = car.m_racer.m_bikeParams.m_acc;

        //set death listener
        Transform trig = bikePref.transform.Find("marker");
        cDeathTrigger deathTrig = trig.GetComponent<cDeathTrigger>();
        deathTrig.m_racer = car.m_racer;
                

        return car;
    }

    float m_playerMaxSpeed = 20f;
    float m_playerAcc = 50f;
    cBikeParams generateBikeParams(int lvl, int racerID, int numRacers )
    {
        if (lvl < 1)
        {
            lvl = 1;
        }
        else if (lvl > 30)
        {
            lvl = 30;
        }


        cBikeParams bp = new cBikeParams();

        // At level 1 these are 15 and 21; at level 30 they are 17 and 25.
        float maxMaxSpeed = m_playerMaxSpeed + lineInterpolate(1f, -5f, 30f, -3f, lvl);
        float minMaxSpeed = m_playerMaxSpeed + lineInterpolate(1f, 1f, 30f, 5f, lvl);

        // Speed rises linearly with racer ID. At level 1 with five racers, racer 2 gets max speed
        // 18, min speed 18 × 0.72 = 12.96 and acceleration 50 × 0.84 = 42.
        bp.m_maxSpeed = lineInterpolate(0f, maxMaxSpeed, numRacers -1, minMaxSpeed, racerID);
        bp.m_minSpeed = bp.m_maxSpeed * (0.7f + racerID * 0.01f);

        bp.m_acc = m_playerAcc * (0.8f + racerID * 0.02f);

        return bp;
    }

    /// <summary>
    /// Formats seconds as mm:ss, so 125.7 becomes "02:05". Minutes are not capped.
    /// </summary>
    string floatToTimeString(float time)
    {
        int minutes = (int)(time / 60f);
        int seconds = (int)(time - (minutes*60));

        string str = string.Empty;

        if (minutes < 10) str = "0";

        str = str + minutes + ":";

        if (seconds < 10) str += "0";

        str += seconds;

        return str;
    }

    /// <summary>
    /// Returns the value on the line through (x1, y1) and (x2, y2). It returns y2 beyond x2 but
    /// extrapolates below x1, so (1, -5) and (30, -3) give -4 at x = 15.5.
    /// </summary>
    float lineInterpolate(float x1, float y1, float x2, float y2, float x)
    {
        if (x > x2) return y2;

        float a = (y2 - y1) / (x2 - x1);
        float b = y1 - (a * x1);

        return (a * x + b);
    }

    int getNumRacers(int lvl)
    {
        int num = 3 + Mathf.Abs((int)(6.0f*Mathf.Sin(lvl)));

        if (num < 5) num = 5;

        // Every level gets five racers whatever lvl is, so the racer arrays in Start always hold
        // five entries.
        num = 5;
        return num;
    }

    void onPause(string value)
    {
        m_windowPause.SetActive(true);
        // A timeScale of 0 makes Time.deltaTime 0, which freezes the timers and physics above.
        // Update still runs, so Escape can resume.
        Time.timeScale = 0f;
    }

    void onResume()
    {
        m_windowPause.SetActive(false);
        Time.timeScale = 1f;
    }

    void onRestart()
    {
        // timeScale is global and survives scene loads, so it must be restored after a pause.
        Time.timeScale = 1f;
        Application.LoadLevel("GenerateLevel");
    }

    void onMainMenu()
    {
        Time.timeScale = 1f;
        // Setting menu 0 makes cMenu.Start open the main panel.
        cBikeGlobal.m_curMenu = 0;
        Application.LoadLevel("Menu");
    }

}
