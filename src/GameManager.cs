/*
 * Keeps the score for the current run and shows it next to the saved high score. Every point is
 * also added to a saved TotalScore in PlayerPrefs.
 */
using UnityEngine;
using TMPro; 

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public int score = 0;
    public TMP_Text scoreText;
    public TMP_Text highScoreText;

    void Awake()
    {
        // Only the first instance is kept, and any later one destroys its whole GameObject.
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    private void Start()
    {
        int highscore = PlayerPrefs.GetInt("HighScore", 0);
        highScoreText.text = "En Yüksek Skor: " + highscore;
    }
    public void AddScore(int amount)
    {
        score += amount;
        // TotalScore keeps growing across runs, separately from the per-run score.
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore", 0) + amount);
        scoreText.text = "Skor: " + score;

        if (score > PlayerPrefs.GetInt("HighScore", 0))
        {
            PlayerPrefs.SetInt("HighScore", score);
            highScoreText.text = "En Yüksek Skor: " + score;
        }
    }
}
