// Stand-in for HOTween's path component: only the points this project reads.
using UnityEngine;

namespace Holoville.HOTween.Path
{
    public class HOPath : MonoBehaviour
    {
        /// <summary>
        /// World positions, or offsets from the start for a relative tween
        /// </summary>
        public Vector3[] Points;
    }
}
