using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The screen of the game: score, tap text, growth countdown, score pops, end screen and the promo ad
/// panel. GameCtrl and LoadMyAd call it; the scene sets its fields.
/// </summary>
public class UICtrl : MonoBehaviour
{
    public Text scoreTxt;
    public GameObject tapTxt;

    public GameObject timePanel;
    public Text timeTxt;

    public GameObject popPrefab;

    public GameObject overPanel;
    public Text overScoreTxt;
    public Text bestTxt;
    public Button restartBtn;

    public GameObject adPanel;

    void Start()
    {
        restartBtn.onClick.AddListener(restart);
    }

    public void showTimeUI(bool show)
    {
        timePanel.SetActive(show);
    }

    public void showTime(float time)
    {
        timeTxt.text = time.ToString("0.0");
    }

    public void hideTapTxt()
    {
        tapTxt.SetActive(false);
    }

    public void showNum(int score)
    {
        scoreTxt.text = score.ToString();
    }

    public void showPop(int score, Vector3 screenPos)
    {
        GameObject pop = Instantiate(popPrefab);
        pop.GetComponent<RemoveTxt>().score = score;
        pop.transform.position = Camera.main.ScreenToWorldPoint(screenPos);
    }

    public void showOverUI()
    {
        overScoreTxt.text = Global.score.ToString();
        bestTxt.text = PlayerPrefs.GetInt("bestScore").ToString();
        overPanel.SetActive(true);
    }

    public void showSelfAd()
    {
        adPanel.SetActive(true);
    }

    // Closing the promo ad is what lets the run start: GameCtrl waits while Global.isFirst is true.
    public void closeSelfAd()
    {
        adPanel.SetActive(false);
        Global.isFirst = false;
    }

    // A new run in a fresh scene. Global.showMyAd stays set, so the promo ad is not shown again.
    void restart()
    {
        Global.gameOver = false;
        SceneManager.LoadScene(0);
    }
}
