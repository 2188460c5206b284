/*
 * Runs the win screen's reward sequence as chained coroutines. Show reveals the rating belts, then
 * scores three belts, each worth a third of the level's RewardMoney. The first pays a flat third,
 * the second pays by the share of objects destroyed, and the third pays by the player's remaining
 * lives. The total counts up on the result panel, the belts hide and an ad is offered. After
 * either ad choice, the total is added to GameManager.Moneys and copied to SaveData, and the shown
 * score counts up to double. Hide resets the panels and stops the coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Ads;
using System.Collections;
using System.Collections.Generic;

public class WinMenu : MenuWindow
{
    public GameObject resultScorePanel;
    public Text resultScoreText;
    public GameObject TankThreeDPanel;

    [Header("ADS")]
    public GameObject advPanel;
    public Text scoreBonusText;

    public GameObject okButton;

    [Header("Old")]
    public Image TankImage;
    public Text KilledText;
    public Text EarnedText;
    public Text TankText;
    public Text AccuracyText;

    /// <summary>
    /// Sum of the three belt rewards; it is added to the money once an ad ends.
    /// </summary>
    int _resultScore = 0;

    private TankEntity _unlockedTankEntity;

    private bool video;

    [SerializeField]
    [Header("Awards and Scores")]
    public List<RatingBelt> ratingBelts = new List<RatingBelt>();

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        Hide();
    }

    public override void Show()
    {
        base.Show();
        ShowRatingPanels();
    }

    public override void Hide()
    {
        base.Hide();
        okButton.SetActive(false);
        resultScorePanel.SetActive(false);
        advPanel.SetActive(false);
        resultScoreText.text = "0";
        StopAllCoroutines();
    }

    //Показывает рейтинг за миссию в виде картинки
    void ShowRatingPanels()
    {
        StartCoroutine(CorShowRatingBeltsIcons(0.3f));
    }

    void ShowAdvPanel()
    {
        // The ad offer shows double the earned score.
        scoreBonusText.text = (_resultScore * 2).ToString();
        advPanel.SetActive(true);
    }

    void HideAdvPanel()
    {
        advPanel.SetActive(false);
    }

    bool CheckUnlockedTank()
    {
        // Picks the first tank in sorted order whose first-stage requirement equals the current
        // progress exactly.
        PlayerTank_object[] te = PlayerTank_all.TanksSorted;
        for (int i = 0; i < te.Length; i++)
        {
            if (te[i].Entity.NeedLevel[0] == GameManager.progress)
            {
                _unlockedTankEntity = te[i].Entity;
                return true;
            }
        }
        return false;
    }

    void ShowUnlockedTankPanel()
    {
        TankThreeDPanel.SetActive(true);
        TankThreeDPanel.GetComponent<TankThreeD>().Init(_unlockedTankEntity);
    }

    void HideUnlockedTankPanel()
    {
        TankThreeDPanel.GetComponent<TankThreeD>().DisableCamera();
        TankThreeDPanel.SetActive(false);
    }

    void OnAdsShowEnd()
    {
        // Unsubscribes from the events that the matching button subscribed, chosen by the video
        // flag, so the reward is given once per ad.
        if (video)
        {
            AdsManager.instance.OnVideoShow -= OnAdsShowEnd;
        }
        else
        {
            AdsManager.instance.OnInterstitialFailedToLoad -= OnAdsShowEnd;
            AdsManager.instance.OnInterstitialHide -= OnAdsShowEnd;
        }
        GameManager.Moneys += _resultScore;
        GameManager.SaveData.Moneys = GameManager.Moneys;
        UpdateMoneyText();
        StartCoroutine(CorResultScore());
    }

    public void OnWatchAdvClick()
    {
        HideAdvPanel();
        okButton.SetActive(true);
        video = true;
        AdsManager.instance.OnVideoShow += OnAdsShowEnd;
        AdsManager.instance.ShowVideo();
    }

    public void OnCencelAdvClick()
    {
        HideAdvPanel();
        okButton.SetActive(true);
        video = false;
        AdsManager.instance.OnInterstitialFailedToLoad += OnAdsShowEnd;
        AdsManager.instance.OnInterstitialHide += OnAdsShowEnd;
        // Both the close event and a load failure lead to OnAdsShowEnd, so the reward also arrives
        // when no interstitial is shown.
        AdsManager.instance.ShowInterstitial(string.Empty);
    }

    IEnumerator CorShowRatingBeltsIcons(float interval)
    {
        for (int i = 0; i < ratingBelts.Count; i++)
        {
            ratingBelts[i].Show();
            yield return new WaitForSeconds(0.10f);
        }

        for (int i = 0; i < ratingBelts.Count; i++)
        {
            ratingBelts[i].ShowIcon();
            yield return new WaitForSeconds(interval);
        }

        int resultMoney = 0;
        // Each belt is worth a third of RewardMoney, truncated; for example, 100 gives 33. The
        // first belt always pays its full third.
        int maxMoney = (int)GameManager.SelectedLevel.RewardMoney / 3;
        ratingBelts[0].ShowScore(1f, maxMoney);
        _resultScore += maxMoney;
        yield return new WaitForSeconds(interval);

        // With nothing to destroy, the share counts as full. Otherwise it is destroyed over total,
        // capped at 1; for example, 7 of 10 with a third of 33 pays floor(23.1), which is 23.
        float percent = GamemodeManager.DestroyingObjectsCount == 0 ? 1f
            : (float)GamemodeManager.DestroyingObject / GamemodeManager.DestroyingObjectsCount;
        FixedPercent(ref percent);
        resultMoney = Mathf.FloorToInt(maxMoney * percent);
        ratingBelts[1].ShowScore(percent, resultMoney);
        _resultScore += resultMoney;
        yield return new WaitForSeconds(interval);

        // Remaining lives over the maximum, with no cap.
        percent = (float)GamemodeManager.Player.Lives / GamemodeManager.PlayersLifeMax;
        resultMoney = Mathf.FloorToInt(maxMoney * percent);
        ratingBelts[2].ShowScore(percent, resultMoney);
        _resultScore += resultMoney;
        yield return new WaitForSeconds(interval);

        StartCoroutine(CorShowResultPanel());
    }

    void FixedPercent(ref float percent)
    {
        if (percent > 1)
            percent = 1;
    }

    IEnumerator CorShowResultPanel()
    {
        resultScorePanel.SetActive(true);
        float count = 10;
        float intervalTime = 0.08f;
        for (int i = 0; i < ratingBelts.Count; i++)
        {
            ratingBelts[i].StartDecrScore(count, intervalTime);
        }
        float score = 0;
        // Adds floor(total/10) ten times, then writes the exact total. For example, 95 shows 9, 18
        // and so on up to 90, then 95.
        int step = Mathf.FloorToInt(_resultScore / count);
        for (int i = 0; i < count; i++)
        {
            score += step;
            resultScoreText.text = score.ToString();
            yield return new WaitForSeconds(intervalTime);
        }
        resultScoreText.text = _resultScore.ToString();
        yield return new WaitForSeconds(0.8f);
        StartCoroutine(CorHideResultPanel(0.1f));
        yield return null;
    }

    IEnumerator CorHideResultPanel(float interval)
    {
        for (int i = ratingBelts.Count - 1; i >= 0; i--)
        {
            ratingBelts[i].Hide();
            yield return new WaitForSeconds(interval);
        }

        Vector2 pos = Vector2.up * 100;
        // The panel moves up 100 units before the money text refreshes and the ad panel appears.
        resultScorePanel.GetComponent<UIMoveTweener>().StartMoveToPos(pos);
        yield return new WaitForSeconds(0.8f);
        UpdateMoneyText();

        ShowAdvPanel();
    }

    IEnumerator CorResultScore()
    {
        float count = 8;
        float intervalTime = 0.06f;
        // Counts from the total toward double in eight truncated steps, then writes the exact
        // double. For example, 95 goes 106, 117 and so on up to 183, then 190.
        float score = _resultScore;
        float step = _resultScore / count;
        for (int i = 0; i < count; i++)
        {
            score += (int)step;
            resultScoreText.text = score.ToString();
            yield return new WaitForSeconds(intervalTime);
        }

        resultScoreText.text = (_resultScore * 2).ToString();
        yield return null;
    }
}
