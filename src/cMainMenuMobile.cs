/*
 * Drives the mobile main menu. It shows one menu panel at a time, picks the championship stage
 * from saved progress, unlocks bike entries and enables the level buttons, and turns a chosen
 * stage and level into the difficulty index stored in cBikeGlobal before loading the
 * "GenerateLevel" scene. The on* handlers receive their indices as strings from the UI. Stage and
 * bike indices are 1-based in the handlers and 0-based inside.
 */
using UnityEngine;

public class cMainMenuMobile : MonoBehaviour {

    public GameObject[] m_menus;
    public GameObject[] m_champStages;
    public GameObject[] m_bikesObjs;
       
    int m_curStage = 0;
    int m_numBikesAvailable;

	// Use this for initialization
	void Start () 
    {
        // Reopens whichever menu cBikeGlobal last recorded.
        activateMenu(cBikeGlobal.m_curMenu);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void onStartGame()
    {
        activateMenu(2);
        
        //select first champ
        int curProgress = cBikeGlobal.loadProgress();
        // Each stage holds 20 levels, so saved progress 45 selects stage index 2.
        acivateStage(curProgress / 20);
    }

    void onGarage()
    {
        activateMenu(1);

        //Lock Bikes

        m_numBikesAvailable = cBikeGlobal.numBikesUnlocked(cBikeGlobal.loadProgress());
        
        for (int i = 0; i < m_bikesObjs.Length; i++)
        {

            // Each bike entry needs a child named "Lock"; locks are only hidden here, never shown
            // again.
            GameObject lock1 = m_bikesObjs[i].transform.FindChild("Lock").gameObject;
            if (i < m_numBikesAvailable)
            {
                lock1.SetActive(false);
            }
        }

        // cBikeGlobal stores the bike as 1-based, while activateBike takes a 0-based index.
        activateBike(cBikeGlobal.m_curBikeIndex - 1);

       
    }

    void onExit()
    {
        cBikeGlobal.m_isExitFromMenu = true;

        Application.Quit();
    }

    void onBackToMainMenu()
    {
        activateMenu(0);
    }

    void onHelpContinue()
    {
        Application.LoadLevel("GenerateLevel");
    }

    void onStartLevel(string levelIndex)
    {
        int numLevels = 20;
        int levNum = int.Parse(levelIndex);
        // Stage index 1 with level 3 gives difficulty 1 × 20 + 3 = 23.
        int curDifficulty = m_curStage * numLevels + levNum;
        Debug.Log("Stage " + m_curStage + " Level " + levelIndex + " Difficulty " + curDifficulty);
        cBikeGlobal.m_currentLevel = curDifficulty;

        // Difficulty 1 shows menu 3 instead of loading the scene directly.
        if (cBikeGlobal.m_currentLevel == 1)
        {
            activateMenu(3);
        }
        else
        {            
            Application.LoadLevel("GenerateLevel");
        }
    }

    void onStage(string stageIndex)
    {
        acivateStage(int.Parse(stageIndex) - 1);
    }

    void onSelectBike(string bikeIndexStr)
    {
        activateBike(int.Parse(bikeIndexStr) - 1);
    }

    void activateMenu(int index)
    {
        for (int i = 0; i < m_menus.Length; i++)
        {
            if (i == index)
            {
                m_menus[i].SetActive(true);
            }
            else
            {
                m_menus[i].SetActive(false);
            }
        }

        // Menu 2 refreshes stage and level buttons every time it is shown.
        if (index == 2)
        {
            openMissionMenu();
        }
    }

    void acivateStage(int index)
    {
        m_curStage = index;

        Debug.Log("CUR STAGE: " + index);
        for (int i = 0; i < m_champStages.Length; i++)
        {
            bool isActive = (i == index) ? true : false;
            m_champStages[i].SetActive(isActive);
        }
    }

    void activateBike(int bikeIndex)
    {
        cBikeGlobal.m_curBikeIndex = bikeIndex + 1;
        for (int i = 0; i < m_bikesObjs.Length; i++)
        {
            GameObject checkbx = m_bikesObjs[i].transform.FindChild("Button").gameObject;
            UICheckbox checkbox = checkbx.GetComponent<UICheckbox>();
            if (i == bikeIndex)
            {
                checkbox.isChecked = true;
            }
            else
            {
                checkbox.isChecked = false;
            }
        }
    }

    //Missions API
    private void openMissionMenu()
    {
        // Progress plus one is the next playable level, which is the highest button enabled.
        int curProgress = cBikeGlobal.loadProgress() + 1;
        if (cBikeGlobal.m_curMenu == 2)
        {
            //select first champ
            acivateStage((curProgress - 1) / 20);
        }

        Debug.Log("PROGRESS LOADED! NEXT LEVEL " + curProgress);

        //OPEN IF WE BUILT LEVELS
        for (int i = 0; i < m_champStages.Length; i++)
        {
            GameObject stageObj = m_champStages[i];

            //Select level Active
            Transform levelsT = stageObj.transform.FindChild("Levels");
            if (levelsT)
            {
                // Each stage has buttons named "01" to "25" under "Levels", but its base index
                // steps by 20. With next level 23, stage 0 enables buttons 1 to 23 and stage 1
                // enables buttons 1 to 3.
                for (int j = 1; j <= 25; j++)
                {
                    string curLev = "0" + j;
                    if (j > 9)
                        curLev = string.Empty + j;
                    GameObject lev = levelsT.FindChild(curLev).FindChild("Button").gameObject;
                    lev.SetActive(false);

                    if (i * 20 + j <= curProgress)
                    {
                        lev.SetActive(true);
                    }
                    else
                    {
                        lev.SetActive(false);
                    }

                }
            }
        }
    }
}
