/*
 * Switches between the panels in m_menus: 0 is the main menu, 1 the garage, 2 level select, and 3
 * a screen shown before level 1. The starting panel comes from cBikeGlobal.m_curMenu. Level select
 * and the garage read saved progress to reveal buttons and unlock bikes. Choices are written to
 * cBikeGlobal before the GenerateLevel scene is loaded.
 */
using UnityEngine;

public class cMenu : MonoBehaviour
{
    public GameObject[] m_menus;
    public GameObject m_lvlButtonsRoot;

    public GameObject[] m_bikesObjs;
    
    int m_curStage = 0;

    int m_numBikesAvailable;

    // Use this for initialization
    void Start()
    {
        activateMenu(cBikeGlobal.m_curMenu);
       
        
    }

    void Update()
    {
    }


    void onStartGame()
    {
        activateMenu(2);

        int openLevels = cBikeGlobal.loadProgress();
        Debug.Log("Opened " + openLevels + " levels");

        // Buttons are found by zero-padded child names "01" to "30". Levels beyond saved progress
        // plus one are hidden, so progress 4 shows levels 1 to 5; nothing here shows them again.
        for (int i = 1; i <= 30; i++)
        {
            string name = string.Empty;
            if (i < 10) name = "0";
            name = name + string.Empty + i;

            cButtonLevel button = m_lvlButtonsRoot.transform.FindChild(name).FindChild("Button").GetComponent<cButtonLevel>();
            button.m_value = string.Empty + i;

            if (i > openLevels + 1) button.gameObject.SetActive(false);
        }

    }

    void onGarage()
    {
        activateMenu(1);
        

        m_numBikesAvailable = cBikeGlobal.numBikesUnlocked(cBikeGlobal.loadProgress());
        // The first m_numBikesAvailable bikes lose their lock, and the locks on the rest are left
        // as they are.
        for (int i = 0; i < m_bikesObjs.Length; i++)
        {
            GameObject lockRef = m_bikesObjs[i].transform.FindChild("Lock").gameObject;

            if (i < m_numBikesAvailable)
            {
                lockRef.SetActive(false);
            }
        }

        // cBikeGlobal bike indices are 1-based, while m_bikesObjs is 0-based.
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

    void onSelectBike(string bikeIndexStr)
    {
        activateBike(int.Parse(bikeIndexStr) - 1);
    }


    void onStartLevel(string levelIndex)
    {
        // The final level is stage × 20 plus the button number. m_curStage stays 0 here, so the
        // level equals the button; stage 1, button 3 would give 23.
        int stageStep = 20;
        int lvl = int.Parse(levelIndex);
        int finalLevel = m_curStage * stageStep + lvl;
        Debug.Log("Stage " + m_curStage + " Level " + levelIndex + " Difficulty " + finalLevel);

        cBikeGlobal.m_currentLevel = finalLevel;

        // Level 1 opens panel 3 first, and onHelpContinue loads the scene from there.
        if (cBikeGlobal.m_currentLevel == 1)
        {
            activateMenu(3);
        }
        else
        {
            Application.LoadLevel("GenerateLevel");
        }

        
    }

    void onHelpContinue()
    {
        Application.LoadLevel("GenerateLevel");
    }


    void activateMenu(int index)
    {
        for (int i = 0; i < m_menus.Length; i++)
        {
            if (i == index)
                m_menus[i].SetActive(true);
            else
                m_menus[i].SetActive(false);
        }
    }


    void activateBike(int bikeIndex)
    {
        // Stores the 1-based index and checks only the matching bike's checkbox.
        cBikeGlobal.m_curBikeIndex = bikeIndex + 1;
        Debug.Log("cBikeGlobal.m_curBikeIndex = " + cBikeGlobal.m_curBikeIndex);

        for (int i = 0; i < m_bikesObjs.Length; i++)
        {
            GameObject button = m_bikesObjs[i].transform.FindChild("Button").gameObject;
            UICheckbox check = button.GetComponent<UICheckbox>();

            if (i == bikeIndex)
            {
                check.isChecked = true;
            }
            else
            {
                check.isChecked = false;
            }
        }
    }

    
}
