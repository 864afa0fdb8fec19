// Stand-in for the Tapdaq ad network's SDK: no ads are fetched or shown, each call prints what it was asked.
namespace Tapdaq
{
    public static class AdManager
    {
        public static void LoadInterstitial(string tag) => System.Console.WriteLine("ad: LoadInterstitial " + tag);
        public static void ShowInterstitial(string tag) => System.Console.WriteLine("ad: ShowInterstitial " + tag);
        public static void LoadVideo(string tag) => System.Console.WriteLine("ad: LoadVideo " + tag);
        public static void ShowVideo(string tag) => System.Console.WriteLine("ad: ShowVideo " + tag);
    }
}
