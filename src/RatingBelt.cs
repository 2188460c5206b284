/*
 * Shows a percent and score readout. The texts and icon start hidden, ShowScore fills in and
 * reveals the texts, and StartDecrScore counts the score down in steps on a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RatingBelt : MonoBehaviour {

    public UnityEngine.UI.Text percentText, scoreText;
    public Sprite active;
    public Image iconImage;

    int _percent, _score;

	// Use this for initialization
	void Awake () {
        iconImage.enabled = false;
        percentText.enabled = false;
        scoreText.enabled = false;
	}
	
    void Update()
    {
        
    }

	public void ShowIcon() {
        iconImage.enabled = true;
	}

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void ShowScore(float percent = 0, int score = 0)
    {
        // percent is a 0–1 fraction rounded up: 0.991 becomes 99.1 and then 100, which is above 99
        // and so swaps in the active sprite.
        _percent = Mathf.CeilToInt(percent * 100);
        _score = score;

        percentText.text = _percent.ToString() + "%";
        scoreText.text = _score.ToString();

        if (_percent > 99)
        {
            iconImage.sprite = active;
        }
        percentText.enabled = true;
        scoreText.enabled = true;
    }

    public void StartDecrScore(float count, float interval)
    {
        // Per-tick step, for example 1000 over 30 ticks gives 33.33.
        float step = _score / count;
        StartCoroutine(CorDecrScore(count, interval, step));
    }
    IEnumerator CorDecrScore(float count, float interval, float step)
    {
        // count is a float, so the loop runs ceil(count) times, for example 3 times for 2.5.
        for (int i=0; i<count; i++)
        {
            // Each tick subtracts the floored step: 33 × 30 leaves _score at 10, while the text is
            // forced to "0" after the loop.
            _score -= Mathf.FloorToInt(step);
            scoreText.text = _score.ToString();

            yield return new WaitForSeconds(interval);
        }
        scoreText.text = "0";
    }
}
