// Stand-in for the interstitial ad service: it shows no ad and only says that one was asked for.
public class AdsScript {
	public static AdsScript Instance = new AdsScript();

	public void _ADShowHeyzapInterstitial() {
		System.Console.WriteLine("ad asked for");
	}
}
