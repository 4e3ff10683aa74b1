using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Small effects shared by the game's views.
    /// </summary>
    public static class GameExtensions
    {
        private const float ClickEffectTime = 0.5f;

        /// <summary>
        /// Shows the click effect on t (a button) for half a second.
        /// </summary>
        public static void LoadOnClickEffect(Transform t)
        {
            GameObject effect = UnityExtensions.LoadRes("OnClickEffect");
            if (effect == null)
            {
                return;
            }

            effect.transform.SetParent(t, false);
            effect.transform.localPosition = Vector3.zero;
            new ProcessFunction(ClickEffectTime, () =>
            {
                if (effect != null)
                {
                    Object.Destroy(effect);
                }
            });
        }
    }
}
