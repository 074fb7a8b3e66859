/*
 * Points MUJIUIPage's synchronous UI loader at Resources.Load once; the static flag turns repeated
 * Bind calls into no-ops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GARDETEC.FW;

namespace ZalvaLor.UI
{
    public class MUJIUIBind : MonoBehaviour
    {
        private static bool isBind = false;

        public static void Bind()
        {
            if (!isBind)
            {
                isBind = true;
                MUJIUIPage.delegateSyncLoadUI = Resources.Load;
            }
        }
    }
}
