/*
 * Spends the saved TotalScore to lower the saved FireRate in 0.1 s steps, down to minFireRate.
 * Each frame it re-reads FireRate, recomputes the cost and refreshes the texts and the button.
 * Because the cost depends on the current FireRate, each upgrade raises the next price.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour
{
    public TMP_Text totalScoreText;
    public TMP_Text fireRateText;
    public Button upgradeButton;
    public int upgradeCost = 20;
    public float minFireRate = 0.3f;

    private int totalScore;
    private float fireRate;

    void Start()
    {
        // Falls back to 100 when no TotalScore has been saved yet.
        totalScore = PlayerPrefs.GetInt("TotalScore", 100);
        fireRate = PlayerPrefs.GetFloat("FireRate", 1f);
        UpdateUI();
    }

    void Update()
    {   
        fireRate = PlayerPrefs.GetFloat("FireRate", 1f);

        // Holding Delete and J together clears all saved data.
        if (Input.GetKey(KeyCode.Delete) && Input.GetKey(KeyCode.J))
        {
            PlayerPrefs.DeleteAll();
        }
        // Because fireRate is a float, 10/fireRate is a float division: FireRate 1 gives a cost of
        // 200, and 0.5 gives 400.
        upgradeCost = (int)((10/fireRate) * 20);
        UpdateUI();
    }

   public void UpgradeFireRate()
    {
        if (totalScore >= upgradeCost && fireRate > minFireRate)
        {
            totalScore -= upgradeCost;
            // For example, from 1.0 with 250 points and a cost of 200, the score drops to 50 and
            // FireRate becomes 0.9.
            fireRate -= 0.1f; 

            PlayerPrefs.SetInt("TotalScore", totalScore);
            PlayerPrefs.SetFloat("FireRate", fireRate);

            UpdateUI();
        }
    }

    void UpdateUI()
    {
        totalScoreText.text = "Toplam Puan: " + totalScore;
        fireRateText.text = "Ateş Etme Süresi: " + fireRate.ToString("F1") + "s";
        
        upgradeButton.interactable = totalScore >= upgradeCost && fireRate > minFireRate;

    }
}
