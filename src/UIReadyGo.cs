using UnityEngine;

/// <summary>
/// The count before a race: 3, 2, 1 a second each, then GO, which starts play. The count waits
/// while the game is paused.
/// </summary>
public class UIReadyGo : UIBase
{
    public UILabel countLabel;
    public UIController uiCtrl;
    private float countTime;
    private bool hasGo;

    public void show()
    {
        gameObject.SetActive(true);
        countTime = 0;
        hasGo = false;
        countLabel.text = "3";
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (GameState.state == GameState.State.Pause)
            return;
        countTime += Time.deltaTime;
        if (countTime < 3)
        {
            countLabel.text = (3 - (int)countTime).ToString();
        }
        else if (!hasGo)
        {
            hasGo = true;
            countLabel.text = "GO";
            GameController.instance.setState(GameState.State.Play);
        }
        // GO stays up half a second while the race is already running.
        else if (countTime >= 3.5f)
        {
            hide();
        }
    }
}
