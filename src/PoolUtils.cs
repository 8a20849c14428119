using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Object pool by name: a spawned object that dies goes back by being deactivated
    /// </summary>
    public static class PoolUtils
    {
        private static readonly List<GameObject> pool = new List<GameObject>();

        /// <summary>
        /// Reuses an inactive object of that name, else makes one with the component T
        /// </summary>
        public static T Spawn<T>(string name, Vector3 position, Quaternion rotation) where T : Component, new()
        {
            pool.RemoveAll(o => !o);
            var obj = pool.FirstOrDefault(o => o.name == name && !o.activeSelf);
            if (obj == null)
            {
                obj = new GameObject(name);
                obj.AddComponent<T>();
                pool.Add(obj);
            }

            obj.transform.parent = null;
            obj.transform.position = position;
            obj.transform.localRotation = rotation;
            obj.SetActive(true);
            return obj.GetComponent<T>();
        }
    }
}
