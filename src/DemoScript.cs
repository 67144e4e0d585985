/*
 * Drives a demo screen. On start it logs the rating-dialog string, creates banner and interstitial
 * controllers, and subscribes to interstitial load and error events. It then wires three more-game
 * buttons, either to icons and links from AdsControl.listMoreApp or to fixed store links. The UI
 * handlers forward to those controllers and to AdsControl.sdkControl for logging, rating,
 * interstitials and banners. Update watches the back key and shows an exit ad when one is ready,
 * otherwise it quits. Start must run before any handler that uses interAdControl or bannerAd,
 * because those fields are assigned only there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SDK.Api;

public class DemoScript : MonoBehaviour
{

    private static SDKControl sdkControl = null;
    private static int countPlay = 0;

    private InterstitialAdControl interAdControl;
    private BannerAdControl bannerAd;
  
    private bool isLoadedPlayGame = false;

    public Image btn_mg1;
    public Image btn_mg2;
    public Image btn_mg3;

    // Use this for initialization
    void Start()
    {
        // Show dialog rating nếu là yêu cầu
       string result = AdsControl.sdkControl.getRatingDialog();
		// An empty string means getRatingDialog returned no rating content; any other value is
		// logged.
		if (result != string.Empty) {
			Debug.Log("Content Rate : " + result);
		} else {
			Debug.Log ("Không ép rate");
		}


        bannerAd = new BannerAdControl();
        interAdControl = new InterstitialAdControl();
        interAdControl.setAdListener();
        interAdControl.AdLoaded += HandleAdLoaded;
        interAdControl.AdError += onAdError;

        // At least three entries are required because indexes 0 to 2 are read. With fewer entries
        // or a null list, the button images are left as they are and the buttons open fixed store
        // links instead.
        if (AdsControl.listMoreApp != null && AdsControl.listMoreApp.Count >= 3)
        {
            StartCoroutine(DisplayMoregame(AdsControl.listMoreApp[0].icon, btn_mg1));
            StartCoroutine(DisplayMoregame(AdsControl.listMoreApp[1].icon, btn_mg2));
            StartCoroutine(DisplayMoregame(AdsControl.listMoreApp[2].icon, btn_mg3));
          
            // The lambdas read AdsControl.listMoreApp when clicked, not during Start, so they use
            // whatever list is current at that moment.
            btn_mg1.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickMoregame(AdsControl.listMoreApp[0].url);
            });
            btn_mg2.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickMoregame(AdsControl.listMoreApp[1].url);
            });
            btn_mg3.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickMoregame(AdsControl.listMoreApp[2].url);
            });
        }else
        {
            btn_mg1.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickMoregame("market://details?id=com.jalrelor.fireboy.watergirl.icegirl.maze");
            });
            btn_mg2.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickMoregame("market://details?id=com.ben.refclass.hero.alien.india.transform");
            });
            btn_mg3.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickMoregame("market://details?id=ice.fire.water.boy.girl.maze.light.crystal.temp.forest");
            });
        }
    }

    /// <summary>
    /// Waits until the request for url completes, then builds a sprite that covers the whole
    /// downloaded texture, with its pivot at the bottom-left corner (Vector2.zero).
    /// </summary>
    IEnumerator DisplayMoregame(string url, Image img)
    {

        WWW www = new WWW(url);

        yield return www;

        img.GetComponent<Image>().sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
        www.Dispose();
        Debug.Log("Lay dc data anh");

    }
    public void OnClickMoregame(string url)
    {
        Application.OpenURL(url);
    }

    void Awake()
    {
     

    }

    /// <summary>
    /// Incremented before each showBanner call, so the first ShowBanner click passes 1 and the
    /// second passes 2.
    /// </summary>
    private int countbanner =0;

    // Update is called once per frame
    void Update()
    {
        // Exit when Back key is pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back shows an exit ad only when the SDK reports one is ready; otherwise the app
            // quits at once.
            if (AdsControl.sdkControl.isExitAdsLoad())
            {
                AdsControl.sdkControl.showExitAds();
            }
            else
            {
                Application.Quit();
            }
        }
    
    }

    // Log event bằng Firebase
    public void LogEventTest()
    {
        AdsControl.sdkControl.LogEventFirebase("Level_10", "Play_game");

    }

    // OnClick Rate button
    public void RateGame()
    {
        AdsControl.sdkControl.LogEventFirebase("Rate_button", "Click_button");
        AdsControl.sdkControl.RateGame();
    }

    public void gamePlayOnclick(){
        interAdControl.loadAndShowAds("game_over");

    }

    public void ShowTimeAds()
    {
        interAdControl.showTimeAds();
    }

    public void ShowBanner(){

       countbanner++;
        bannerAd.showBanner(countbanner);
    }

    public void onAdError(object sender, AdListenerEventAgr arg)
    {
        Debug.Log("Load ads error " + arg.error);
    }

    public void HandleAdLoaded(object sender, AdListenerEventAgr args)
    {
        Debug.Log("Load ads completed " + args.adsType);
    }

    public void HandleAdError(object sender, AdListenerEventAgr args)
    {
    }



    public void HandleAdDismissed(object sender, AdListenerEventAgr args)
    {
       
    }


}
