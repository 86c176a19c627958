// Stand-in for the game's ad-service controller (GameAdController, global namespace).
// A small working replacement written for this project from how the game's scripts call it;
// it is not the vendor's code. No ads are shown: it only keeps the banner/interstitial state
// a caller or test can read back.
public class GameAdController
{
	public enum AdType { Ingame, Intermission }

	static GameAdController instance;

	public static GameAdController Instance()
	{
		if (instance == null)
			instance = new GameAdController();
		return instance;
	}

	public bool bannerExists;
	public bool bannerShown;
	public AdType bannerType;
	public bool hasPreloadedAd;
	public AdType lastPreloadedAd;
	public int interstitialsRequested;

	public void PreloadNewAd(AdType type)
	{
		hasPreloadedAd = true;
		lastPreloadedAd = type;
	}

	// Creates (or replaces) the banner; it starts hidden until RevealBannerAd.
	public void CreateBannerAd(AdType type)
	{
		bannerExists = true;
		bannerShown = false;
		bannerType = type;
	}

	public void RevealBannerAd()
	{
		if (bannerExists)
			bannerShown = true;
	}

	public void HideBannerAd()
	{
		bannerShown = false;
	}

	public void KillBannerAd()
	{
		bannerExists = false;
		bannerShown = false;
	}

	public void RequestInterstitial()
	{
		interstitialsRequested++;
	}
}
