// Stand-in for the Qarth framework's resource loader, written for this project from its callers: sprites are Resources/<atlas>/<name>.
using UnityEngine;

namespace Qarth
{
    public class ResLoader
    {
        /// <summary>
        /// The sprite spriteName of atlas, or null (with a warning) when there is none.
        /// </summary>
        public Sprite FindSprite(string atlas, string spriteName)
        {
            Sprite sprite = Resources.Load<Sprite>(atlas + "/" + spriteName);
            if (sprite == null)
            {
                Log.w(string.Format("ResLoader: no sprite {0} in {1}", spriteName, atlas));
            }
            return sprite;
        }
    }
}
