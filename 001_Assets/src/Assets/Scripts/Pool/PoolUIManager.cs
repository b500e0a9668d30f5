/*
 * Pool race HUD that the race game drives through IRaceUIManager. Each method writes the value it
 * gets to one label or switches one object on or off, and race times pass through FormatTime.
 */
using UnityEngine;

/// <summary>
/// The pool race HUD: countdown, race timer, live rank, result (time, place, new best) and the
/// activity warning.
/// </summary>
class PoolUIManager : MonoBehaviour, IRaceUIManager
{
    public UILabel countdownLabel;
    public UILabel timerLabel;
    public UILabel rankingLabel;
    public UILabel resultTimeLabel;
    public UILabel resultPlaceLabel;
    public GameObject newBestSprite;
    public GameObject activityWarning;

    public void UpdateCountdown(int countdown)
    {
        // A countdown of -1 hides the label, while 0 still shows it, as "GO".
        countdownLabel.gameObject.SetActive(countdown >= 0);
        countdownLabel.text = countdown > 0 ? countdown.ToString() : "GO";
    }

    public void UpdateTimer(float timer)
    {
        timerLabel.text = FormatTime(timer);
    }

    public void UpdateRanking(int position)
    {
        rankingLabel.text = "#" + position;
    }

    public void UpdateResult(float time, int place, bool isNewBest)
    {
        resultTimeLabel.text = FormatTime(time);
        resultPlaceLabel.text = "#" + place;
        newBestSprite.SetActive(isNewBest);
    }

    public void EnableActivityWarning(bool enable)
    {
        activityWarning.SetActive(enable);
    }

    /// <summary>
    /// m:ss.cc
    /// </summary>
    static string FormatTime(float time)
    {
        // The cast truncates to whole hundredths, so 75.5 s gives 7550 and reads 1:15.50.
        int hundredths = (int)(time * 100f);
        return string.Format("{0}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
    }
}
