using UnityEngine;

/// <summary>
/// Level map
/// </summary>
public class MapUI : MonoBehaviour
{
    /// <summary>
    /// The selected level
    /// </summary>
    public static int levelSelectedNo = 1;
}
