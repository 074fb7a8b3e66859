using System;

namespace GARDETEC.FW
{
    /// <summary>
    /// Holds the loader that pages use for their prefabs; MUJIUIBind.Bind sets it to Resources.Load.
    /// </summary>
    public class MUJIUIPage
    {
        public static Func<string, UnityEngine.Object> delegateSyncLoadUI;
    }
}
