/*
 * Achievements screen. Items are built once, on the first show, from
 * AchievementsSystem.achievementsContents; every show then refreshes each item from
 * GameData.achivements and adds progress text to unfinished ones. The back button and the Escape
 * key both return to the main menu.
 */
using System;
using UnityEngine;


public class UIAchievements : UIBase
{
    public GameObject btBack;
    private bool isInit;
    public UIAchievementsItem itemTemplate;
    public UIAchievementsItem[] listItems;
    public UIController uiCtrl;
    public UIGrid grid;
    public UIScrollView scrollview;

    private void Awake()
    {
        this.AddBtnDelegateEvent(this.btBack, this.Event_Click);
    }

    /// <summary>
    /// Builds items from last to first, so they join the grid in reverse order, but listItems[i]
    /// still matches content i. The grid and scroll view are re-laid out afterwards.
    /// </summary>
    private void createItems()
    {
        this.listItems = new UIAchievementsItem[AchievementsSystem.achievementsContents.Length];
        for (int i = AchievementsSystem.achievementsContents.Length - 1; i >= 0; i--)
        {
            UIAchievementsItem item = UnityEngine.Object.Instantiate(this.itemTemplate);
            item.Name.text = AchievementsSystem.achievementsContents[i].name;
            item.Describe.text = AchievementsSystem.achievementsContents[i].describe;
            item.Bonus.text = AchievementsSystem.achievementsContents[i].bonus.ToString();
            item.transform.parent = this.grid.transform;
            item.transform.localScale = Vector3.one;
            this.listItems[i] = item;
        }

        this.grid.Reposition();
        this.scrollview.ResetPosition();
    }

    public void hide()
    {
        base.gameObject.SetActive(false);
    }

    private void init()
    {
        // isInit keeps createItems to one call, so repeated shows reuse the same items.
        if (this.isInit == false)
        {
            this.createItems();
            this.isInit = true;
        }
    }

    public void show()
    {
        base.gameObject.SetActive(true);
        this.init();
        for (int i = 0; i < this.listItems.Length; i++)
        {
            if (GameData.achivements[i])
            {
                this.listItems[i].setCompleteAchievement();
                this.listItems[i].Name.text = AchievementsSystem.achievementsContents[i].name;
            }
            else
            {
                this.listItems[i].setUnCompleteAchievement();
                // The index is cast to ACHIVMENT_TYPE, so the enum order must match
                // achievementsContents, and GameData.achivements needs at least as many entries as
                // listItems.
                this.listItems[i].Name.text = AchievementsSystem.achievementsContents[i].name + AchievementsSystem.getAchievementProgress((ACHIVMENT_TYPE)i);
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.hide();
            this.uiCtrl.uiMainMenu.show();
        }
    }

    public void Event_Click(GameObject btn)
    {
        AudioController.playSound(AudioName.ButtonPress);
        // The click sound plays for any button routed here, but only btBack acts.
        if (btn == this.btBack)
        {
            this.hide();
            this.uiCtrl.uiMainMenu.show();
        }
    }
}
