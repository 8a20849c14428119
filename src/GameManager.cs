using Rooster;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's HUD and its end
/// </summary>
public class GameManager : SingletonGame<GameManager>
{
    public Text txtWave;
    public GameObject winPanel;

    /// <summary>
    /// Shows the wave on the HUD
    /// </summary>
    public void UpdateWave(string text)
    {
        txtWave.text = text;
    }

    /// <summary>
    /// Shows the win panel
    /// </summary>
    public void Win()
    {
        winPanel.SetActive(true);
    }
}
