using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Loading of resources by name.
    /// </summary>
    public static class UnityExtensions
    {
        /// <summary>
        /// A live copy of the prefab of that name, or null (logged) when there is none.
        /// </summary>
        public static GameObject LoadRes(string name)
        {
            UnityEngine.Object res = Resources.Load(name);
            if (res == null)
            {
                Log.e("LoadRes: no resource " + name);
                return null;
            }
            return UnityEngine.Object.Instantiate(res) as GameObject;
        }

        /// <summary>
        /// The texture of that name, or null.
        /// </summary>
        public static Texture LoadTextureRes(string name)
        {
            return Resources.Load<Texture>(name);
        }
    }
}
