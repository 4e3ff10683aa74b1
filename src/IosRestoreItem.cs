/*
 * Hooks a restore button whose click only writes "OnClickRestore" through the Qarth error log.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class IosRestoreItem : MonoBehaviour
    {
        public UnityEngine.UI.Button m_RestoreBtn;

        private void Start()
        {
            m_RestoreBtn.onClick.AddListener(OnClickRestore);
        }

        private void OnClickRestore()
        {
            Log.e("OnClickRestore");
        }
    }
}
