using Rooster;

/// <summary>
/// The lose screen
/// </summary>
public class LoseUI : SingletonGame<LoseUI>
{
    /// <summary>
    /// Whether the lose screen is up
    /// </summary>
    public bool IsShow { get; set; }
}
