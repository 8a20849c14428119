using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// The one instance of a behaviour in the scene
    /// </summary>
    public class SingletonGame<T> : MonoBehaviour where T : SingletonGame<T>
    {
        /// <summary>
        /// The instance of the current scene
        /// </summary>
        public static T Instance { get; private set; }

        /// <summary>
        /// Cached transform
        /// </summary>
        public Transform trans { get; private set; }

        protected void Awake()
        {
            Instance = (T)this;
            trans = transform;
        }
    }
}
