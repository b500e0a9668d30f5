/*
 * Drives the NGUI HUD for skiing: score and combo labels, a countdown sprite with a replayed
 * tween, floating score texts removed after 2 seconds, and the result panel with rank, new-best
 * badge, stored best and medal. Start disables the component when key links are missing; after
 * that UpdateScore and DisplayFloatingText do nothing, but the other methods still run.
 */
using UnityEngine;
using System.Collections;
using GameCore;


//script qui gere l'emplacement des textes.
internal class SkiUIManager : MonoBehaviour
{

    public UILabel scoreLabel;
    public UILabel resultLabel;
    public UILabel bestResultLabel;
    public UILabel comboLabel;

    public GameObject floatingTextPrefab;
    public GameObject floatingTextParent;
    public UISprite medalSprite;

    public UISprite countdownSprite;
    public UITweener countdownTweener;

    public GameObject newHighScoreSprite;

    public UILabel resultRankingLabel;

    private void Start()
    {
        // Only these seven links are checked; resultLabel, bestResultLabel, comboLabel and
        // medalSprite are used without a check, so they must be set.
        if (scoreLabel && countdownSprite && resultRankingLabel && countdownTweener && newHighScoreSprite && floatingTextPrefab && floatingTextParent)
        {

        }
        else
        {
            enabled = false;
            Debug.LogError("UIManager - Unlinked property");
        }
        
    }

    private void Update()
    {
       
    }

    public void UpdateScore(int _score)
    {
        if (!enabled) return;

        scoreLabel.text = _score.ToString();
    }

    public void UpdateResult(int a_newScore, bool a_isNewHighscore, int a_rank)
    {
        resultRankingLabel.text = "#" + a_rank.ToString();

        if (a_isNewHighscore) newHighScoreSprite.SetActive(true);
        else newHighScoreSprite.SetActive(false);

        GameModeState profile = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        string modeName = ServiceLocator<GameContext>.Instance.Modes.GetCurrentModeName();

        ScoreEntry currentScore = profile.byGameMode[modeName].bestScore;

        resultLabel.text = a_newScore.ToString();
        // When SkiGameMode.RefreshScore has just stored a new record, this shows the current run's
        // score as the best.
        bestResultLabel.text = currentScore.m_scoreStr;

        switch (a_rank)
        {
            // Any rank other than 1 to 3, including 4 for below bronze, gets the fallback trophy
            // sprite and SFX_Fourth.
            default:
                medalSprite.spriteName = "MotionSport_hud_trophee_chocolat";
                ServiceLocator<GameContext>.Instance.SoundManager.PlaySound("SFX_Fourth", false, true);
                break;

            case 1:
                medalSprite.spriteName = "MotionSport_hud_trophee_or";
                ServiceLocator<GameContext>.Instance.SoundManager.PlaySound("SFX_First", false, true);
                break;

            case 2:
                medalSprite.spriteName = "MotionSport_hud_trophee_argent";
                ServiceLocator<GameContext>.Instance.SoundManager.PlaySound("SFX_Second_Third", false, true);
                break;

            case 3:
                medalSprite.spriteName = "MotionSport_hud_trophee_bronze";
                ServiceLocator<GameContext>.Instance.SoundManager.PlaySound("SFX_Second_Third", false, true);
                break;
        }
        medalSprite.MakePixelPerfect();
    }

    public void UpdateComboLabel(int a_newComboValue)
    {
        comboLabel.text = "x" + a_newComboValue.ToString();
    }

    internal void ShowCountdown(int a_countdown)
    {
        if (countdownSprite)
        {
            if (!countdownSprite.gameObject.activeInHierarchy)
            {
                countdownSprite.gameObject.SetActive(true);
            }
            
            countdownSprite.gameObject.SetActive(true);

            //SPRITES
            if (a_countdown > 0 && a_countdown < 10)
            {
                // The sprite and tween restart only when the digit changes, so repeated calls with
                // the same value leave the running tween alone. Values of 10 or more, or below -1,
                // change nothing but still leave the sprite active.
                if (countdownSprite.spriteName != "MotionSport_chiffre" + a_countdown)
                {
                    countdownSprite.spriteName = "MotionSport_chiffre" + a_countdown;
                    countdownTweener.Reset();
                    countdownTweener.PlayForward();
                }
                
            }
            else if (a_countdown == 0)
            {
                // Unlike the digits, go restarts the tween on every call.
                countdownSprite.spriteName = "MotionSport_go";
                countdownTweener.Reset();
                countdownTweener.PlayForward();
                
            }
            else if (a_countdown == -1)
            {
                countdownSprite.gameObject.SetActive(false);
            }

            countdownSprite.MakePixelPerfect();
        }
    }

    public void DisplayFloatingText(int _scoreModifier, Vector3 position )
    {
        if (!enabled) return;

        // AddChild instantiates the prefab under floatingTextParent; the prefab must carry
        // MSFloatingTextMovement and a UILabel.
        MSFloatingTextMovement floatingText = NGUITools.AddChild(floatingTextParent, floatingTextPrefab).GetComponent<MSFloatingTextMovement>();

        UILabel label = floatingText.GetComponent<UILabel>();

        // A zero modifier keeps the prefab's own text and color.
        if (_scoreModifier > 0)
        {
            label.text = "+" + _scoreModifier;
            label.color = floatingText.positiveColor;
        }
        else if (_scoreModifier < 0)
        {
            label.text = _scoreModifier.ToString();
            label.color = floatingText.negativeColor;
        }

        floatingText.transform.localPosition = position;

        // Every tweener on the instance plays forward, so any tweeners added to the prefab start
        // together.
        UITweener[] tweenersArray = floatingText.GetComponents<UITweener>();
        foreach (UITweener tweener in tweenersArray)
        {
            tweener.PlayForward();
        }

        StartCoroutine(DelayAndDestroy(floatingText.gameObject));
    }

    IEnumerator DelayAndDestroy(GameObject _ft)
    {
        // WaitForSeconds counts scaled time, so the text stays on screen while timeScale is 0.
        yield return new WaitForSeconds(2);

        NGUITools.Destroy(_ft);

        yield return 0;
    }
}
