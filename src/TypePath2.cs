using System;
using Holoville.HOTween.Path;

/// <summary>
/// A path of typePath 2 and the time between its spawns
/// </summary>
[Serializable]
public class TypePath2
{
    public float timeSpawn;
    public HOPath path;
}
