// Stand-in for the Facebook SDK for Unity (Facebook.Unity): initialisation and the app activation event.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        private static bool initialized;

        public static bool IsInitialized
        {
            get { return initialized; }
        }

        // There is no network here: initialising succeeds at once and calls back before returning.
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            initialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            UnityEngine.Debug.Log("FB.ActivateApp: app activation event logged");
        }

        internal static void ResetState()
        {
            initialized = false;
        }
    }
}
