/*
 * Drives the mode-select menu by switching widgets on and off. Choosing a mode stores its enum
 * name under KeyPrefsSelectModeGame, prepares the character list and moves to the character
 * screen; the play button spends energy and, 0.78 seconds later, RunGame reads that stored name
 * back to load the campaign scene or open the tournament widget. The back buttons reverse each
 * step.
 */
using UnityEngine;

public class SelectModeGame : MonoBehaviour {

    public static SelectModeGame Inst;
    public GameObject TemplateButtonBack; 
    public GameObject WidgetSelectModeGame;
    public GameObject WidgetCompany;
    public GameObject WidgetTournament;
    public GameObject WidgetUpgradeChar;
    public GameObject WidgetStats;

    void Awake()
    {
        Inst = this;
    }

    void Update()
    {
        // Polled every frame, so the back button stays hidden for as long as the mode selector is
        // visible.
        if (WidgetSelectModeGame.activeSelf)
        {
            TemplateButtonBack.SetActive(false);
        }
    }

    public enum enListModeGame
    {
        Company = 0,
        Tournament = 1
    }

    [HideInInspector]
    public enListModeGame _ListModeGame;

    /// <summary>
    /// Select Company
    /// </summary>
    public void SelectCompany()
    {
        // Deleting first, then writing, leaves the key holding only the new name; the tournament
        // handler differs only in the name it stores.
        PlayerPrefsController.ClearPrefs(PlayerPrefsController.KeyPrefsSelectModeGame);
        PlayerPrefsController.SaveSelectModeGame(PlayerPrefsController.KeyPrefsSelectModeGame, enListModeGame.Company.ToString());
        Debug.Log(PlayerPrefsController.GetValueString(PlayerPrefsController.KeyPrefsSelectModeGame));

        //init after chosen mode
        ApplySelectCharacter.Inst.InitListCharacters();
        ShowLevelProgress.Inst.ShowProgress(ShowLevelProgress.enListCurrentScreen.SelectChar);

        WidgetCompany.SetActive(true);
        WidgetSelectModeGame.SetActive(false);
    }

    /// <summary>
    /// Select Tournament
    /// </summary>
    public void SelectTournament()
    {
        PlayerPrefsController.ClearPrefs(PlayerPrefsController.KeyPrefsSelectModeGame);
        PlayerPrefsController.SaveSelectModeGame(PlayerPrefsController.KeyPrefsSelectModeGame, enListModeGame.Tournament.ToString());
        Debug.Log(PlayerPrefsController.GetValueString(PlayerPrefsController.KeyPrefsSelectModeGame));

        //init after chosen mode
        ApplySelectCharacter.Inst.InitListCharacters();
        ShowLevelProgress.Inst.ShowProgress(ShowLevelProgress.enListCurrentScreen.SelectChar);

        WidgetCompany.SetActive(true);
        WidgetSelectModeGame.SetActive(false);
    }

    /// <summary>
    /// Used by RunGame in tournament mode: swaps to the tournament widget and asks
    /// TowerFightControl to refresh.
    /// </summary>
    public void SelectPersInTournament()
    {
        WidgetCompany.SetActive(false);
        WidgetUpgradeChar.SetActive(false);
        WidgetTournament.SetActive(true);

        TowerFightControl.Inst.UpdateStatInTower();
    }

    /// <summary>
    /// Next click button
    /// </summary>
    public void NextClickUpgrade()
    {
        WidgetCompany.SetActive(false);
        WidgetUpgradeChar.SetActive(true);

        ShowLevelProgress.Inst.ShowProgress(ShowLevelProgress.enListCurrentScreen.UpgradeChar);
    }

    /// <summary>
    /// Next click button
    /// </summary>
    public void NextClickPlay()
    {
        //run logic to check enough energy
        if (EnergyForGame.Inst.isAccessBuyOfEnergy(EnergyForGame.CostGame))
        {
            // Energy is spent and saved before the delay, so it is taken even though the scene
            // change comes later.
            UpgradeCharacter.Inst.isNextPlay = true;
            EnergyForGame.Inst.ShowSetEnergy(EnergyForGame.CostGame);
            EnergyForGame.Inst.SaveLocalStatsEnergy();

            // Invoke finds RunGame by name through Unity messaging, so renaming RunGame without
            // updating this string stops the game from starting.
            Invoke("RunGame", 0.78f);
        }
        else
        {
            EnergyForGame.Inst.ShowNotAccessBuy();
        }
    }

    void RunGame()
    {
        // Any stored value other than "Company", including an empty string when no mode was saved,
        // takes the tournament branch.
        if (PlayerPrefsController.GetValueString(PlayerPrefsController.KeyPrefsSelectModeGame).CompareTo(enListModeGame.Company.ToString()) == 0)
        {
            CustomLevelLoader.LoadLevel("FNgame");
        }
        else
        {
            WidgetStats.SetActive(false);
            SelectPersInTournament();
        }   
    }

    public void BackButton_Upgrade()
    {
        WidgetUpgradeChar.SetActive(false);
        WidgetCompany.SetActive(true);

        ShowLevelProgress.Inst.ShowProgress(ShowLevelProgress.enListCurrentScreen.SelectChar);
    }

    /// <summary>
    /// Backs the button on Start screen.
    /// </summary>
    public void BackButton()
    {
        WidgetCompany.SetActive(false);
        NMenu.Instance.OnBackButton_Click();
    }

    public void BackButton_Tournament()
    {
        WidgetTournament.SetActive(false);
        WidgetCompany.SetActive(true);
    }
}
