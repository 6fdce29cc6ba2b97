using UnityEngine;

/// <summary>
/// Main menu: Play opens the store to pick a car and map for a race, Store opens it to buy and
/// select, Achievements opens the achievements screen.
/// </summary>
public class UIMainMenu : UIBase
{
    public GameObject btPlay;
    public GameObject btStore;
    public GameObject btAchievements;
    public UIStore uiStore;
    public UIAchievements uiAchievements;
    public UIController uiCtrl;

    private void Awake()
    {
        AddBtnDelegateEvent(btPlay, Event_Click);
        AddBtnDelegateEvent(btStore, Event_Click);
        AddBtnDelegateEvent(btAchievements, Event_Click);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    private void Event_Click(GameObject btn)
    {
        AudioController.playSound(AudioName.ButtonPress);
        if (btn == btPlay)
        {
            hide();
            uiStore.show(UIStore.EnterMode.EnterForPlay, false);
        }
        else if (btn == btStore)
        {
            hide();
            uiStore.show(UIStore.EnterMode.EnterForSelect, false);
        }
        else if (btn == btAchievements)
        {
            hide();
            uiAchievements.show();
        }
    }
}
