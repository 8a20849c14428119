using UnityEngine;

/// <summary>
/// An entry point of typePath 4
/// </summary>
public class TypePath4 : MonoBehaviour
{
}
