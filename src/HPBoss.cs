using Rooster;

/// <summary>
/// The boss HP bar
/// </summary>
public class HPBoss : SingletonGame<HPBoss>
{
    /// <summary>
    /// Shows the bar
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
