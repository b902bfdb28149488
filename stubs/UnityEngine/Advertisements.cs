// Stand-in of the engine's ad service (not the real service): it shows no ad, it prints that one
// ran and reports it finished.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool ready;

        public static bool isShowing => false;

        public static void Initialize(string gameId, bool testMode) => ready = true;

        public static bool IsReady(string placementId = null) => ready;

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Engine.Out.WriteLine("an ad ran");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
