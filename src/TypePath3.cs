using System;
using System.Collections.Generic;
using Holoville.HOTween.Path;

/// <summary>
/// The paths of typePath 3 and the time between spawns on each
/// </summary>
[Serializable]
public class TypePath3
{
    public float timeSpawn;
    public List<HOPath> path;
}
