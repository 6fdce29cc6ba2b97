/*
 * One achievement row. It switches between the success and unsuccess backgrounds and tints all
 * three labels, gray when complete and white when not.
 */
using UnityEngine;

public class UIAchievementsItem : MonoBehaviour
{
    public GameObject background_UnSuccess;
    public GameObject background_Success;
    public UILabel Bonus;
    public UILabel Describe;
    public UILabel Name;

    public void setCompleteAchievement()
    {
        this.background_Success.SetActive(true);
        this.background_UnSuccess.SetActive(false);
        this.SetTextColor(Color.gray);
    }

    public void setUnCompleteAchievement()
    {
        this.background_Success.SetActive(false);
        this.background_UnSuccess.SetActive(true);
        this.SetTextColor(Color.white);
    }

    private void SetTextColor(Color color)
    {
        this.Name.color = color;
        this.Describe.color = color;
        this.Bonus.color = color;
    }
}
