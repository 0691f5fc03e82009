// One test a job of shared/JOBS.md, on the scene that the start builds, with frames run as the host runs them.
using System;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	readonly GameManager game;

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test. The scene, the
	/// invokes and PlayerPrefs are static, and PlayerPrefs may have been loaded from an old
	/// PlayerPrefs.txt, so they are reset before Build.
	/// </summary>
	public JobTests()
	{
		Host.Clear();
		PlayerPrefs.SetString("appstore", "");
		foreach (string key in new[] { "best", "totalCash", "playerMadeAPurchase" })
			PlayerPrefs.SetInt(key, 0);
		game = GameScene.Build();
	}

	/// <summary>
	/// This captures what the action prints, Debug.Log included because it writes to the console,
	/// and then puts the previous writer back.
	/// </summary>
	static string Output(Action act)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		act();
		Console.SetOut(console);
		return output.ToString();
	}

	static int Count(string name) => Host.scene.Count(g => g.name == name);

	/// <summary>
	/// A collision is delivered the way the host does it: no contacts are computed, so the other
	/// object is handed over in a Collision2D.
	/// </summary>
	static void Hit(GameObject part, GameObject other) => part.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });

	[Fact]
	public void J01_RoundStartsAfterHalfASecond()
	{
		// That is about 20 frames of 0.02 s. The round must not have started yet, and by 0.6 s it
		// must have.
		Host.Run(0.4f);
		Assert.False(game.isGame || game.canShoot);
		Host.Run(0.2f);
		Assert.True(game.canShoot && game.isGame && !game.counToStart);
	}

	[Fact]
	public void J02_NextAttemptBringsOneNewGirl_AtZeroTheEndCountdown()
	{
		Host.Run(0.6f);
		GameObject old = GameObject.FindWithTag("Girl");
		// Two attempts are left and shooting is off, as between throws; reintiate asks for the
		// next attempt on the next frame.
		game.attempts = 2;
		game.canShoot = false;
		game.reintiate = true;
		Host.Frame(0.02f);
		// Assert.Single checks that the old girl is gone and that exactly one new girl stands at
		// the spot Build used.
		GameObject girl = Assert.Single(Host.scene, g => g.tag == "Girl");
		Assert.NotSame(old, girl);
		Assert.Equal(new Vector3(1.4f, 0, 0), girl.transform.position);
		Assert.True(game.canShoot && !game.reintiate && !game.countToEnd);

		// With no attempts left, the same request starts the end countdown instead of bringing a
		// girl.
		game.attempts = 0;
		game.reintiate = true;
		Host.Frame(0.02f);
		Assert.True(game.countToEnd);
	}

	[Fact]
	public void J03_GameOverAfterTheEndCountdownShowsChartboost()
	{
		Host.Run(0.6f);
		game.attempts = 0;
		game.reintiate = true;
		// The countdown must take between 1.7 and 1.8 s: nothing is shown after 1.7 s, and the
		// interstitial and isOver come by 1.8 s.
		Assert.DoesNotContain("Chartboost", Output(() => Host.Run(1.7f)));
		Assert.False(game.isOver);
		Assert.Contains("Chartboost interstitial shown", Output(() => Host.Run(0.1f)));
		Assert.True(game.isOver);
	}

	[Fact]
	public void J03_EscapeEndsTheGameAtOnce()
	{
		Host.Run(0.6f);
		// pressed is cleared at the end of every frame, so this Escape press lasts just one frame.
		Input.pressed.Add(KeyCode.Escape);
		Host.Frame(0.02f);
		Assert.True(game.isOver);
	}

	[Fact]
	public void J04_BestFollowsScore_IsReadBack_AndSavedOnQuit()
	{
		// The pref is set before the first frame so the manager reads 120 when it starts.
		PlayerPrefs.SetInt("best", 120);
		Host.Run(0.6f);
		Assert.Equal(120, game.best);
		// A score of 100 leaves best at 120, while 130 raises it and writes it to PlayerPrefs.
		game.score = 100;
		Host.Frame(0.02f);
		Assert.Equal(120, game.best);
		game.score = 130;
		Host.Frame(0.02f);
		Assert.Equal(130, PlayerPrefs.GetInt("best"));

		game.best = 150;
		// The file must hold best=150 after quit; it is the same PlayerPrefs.txt that the stub's
		// Save writes.
		Output(Application.Quit);
		Assert.Contains("best=150", File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
	}

	[Fact]
	public void J05_HudShowsAttemptsAndScoreDuringPlayOnly()
	{
		Host.Run(0.6f);
		game.score = 70;
		Host.Frame(0.02f);
		// The constructor stored a best of 0, so a score of 70 becomes the best. The HUD shows
		// three boxes with no text, one per attempt, and then the score line.
		Assert.Equal(3, GUI.drawn.Count(d => d.text == ""));
		Assert.Equal("Score:70\nBest:70", GUI.drawn.Last().text);

		// Once the game is over the HUD draws nothing, and overUI called directly draws one box
		// over the whole 800 by 600 screen.
		game.isOver = true;
		Host.Frame(0.02f);
		Assert.Empty(GUI.drawn);
		game.overUI();
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), GUI.drawn.Single().rect);
	}

	[Fact]
	public void J06_MenuShowsAnAppLovinInterstitial()
	{
		game.isMenu = true;
		Assert.Contains("AppLovin interstitial shown", Output(() => Host.Frame(0.02f)));
	}

	[Fact]
	public void J07_GuyRespawnsWhenHisFallEnds()
	{
		// This first frame lets Start run on every script before the fall is ended by hand.
		Host.Frame(0.02f);
		GameObject guy = GameObject.FindWithTag("guyParent");
		guy.SendMessage("DestroyThis");
		Host.Frame(0.02f);
		// The next frame must hold exactly one new guy at the spawn point, with the manager's
		// music playing.
		GameObject again = Assert.Single(Host.scene, g => g.tag == "guyParent");
		Assert.NotSame(guy, again);
		Assert.Equal(new Vector3(1.4f, 0, 0), again.transform.position);
		Assert.True(game.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void J08_AsteroidHitHurtsScoresAndSticks()
	{
		Host.Frame(0.02f);
		GameObject body = GameObject.Find("Body");
		GameObject asteroid = GameScene.Asteroid();
		string heard = Output(() => Hit(body, asteroid));
		// The asteroid is new and tagged asteroid, and one hit must score between 50 and 99
		// points.
		Assert.InRange(game.score, 50, 99);
		Assert.True(body.GetComponent<BloodEmitter>().canSend);
		Assert.False(GameObject.Find("Head").GetComponent<HingeJoint2D>().enabled);
		Assert.False(body.GetComponent<HingeJoint2D>().enabled);
		// (?s) lets the dot match line breaks, so the sounds only need to come in this order:
		// smash, a scream or ouch, then yeah.
		Assert.Matches("(?s)smash.*(scream|ouch).*yeah", heard);
		Assert.Equal(new Color(1, 0.5f, 0.5f, 1), body.GetComponent<SpriteRenderer>().color);
		// The asteroid sticks: it is kinematic so gravity no longer moves it, it is parented to
		// the body, and its collider is off.
		Assert.True(asteroid.rigidbody2D.isKinematic);
		Assert.Same(body.transform, asteroid.transform.parent);
		Assert.False(asteroid.GetComponent<BoxCollider2D>().enabled);
		Host.Frame(0.02f);
		Assert.Equal(0, Count("Trail"));
	}

	[Fact]
	public void J08_AnyOtherTagDoesNothing()
	{
		Host.Frame(0.02f);
		GameObject body = GameObject.Find("Body");
		// Stone keeps the default Untagged tag, so it is not an asteroid.
		Hit(body, new GameObject("Stone"));
		Assert.Equal(0, game.score);
		Assert.True(body.GetComponent<HingeJoint2D>().enabled && GameObject.Find("Head").GetComponent<HingeJoint2D>().enabled);
	}

	[Fact]
	public void J09_BloodDropsFlyTurnedAndAreDestroyedBelowTheFloor()
	{
		Host.Frame(0.02f);
		BloodEmitter emitter = GameObject.Find("Body").GetComponent<BloodEmitter>();
		// With canSend set by hand, the next frame must spawn num drops (5 from Build) and clear
		// the flag.
		emitter.canSend = true;
		Host.Frame(0.02f);
		Assert.False(emitter.canSend);
		var drops = Host.scene.Where(g => g.name == "Blood").ToList();
		Assert.Equal(emitter.num, drops.Count);
		Host.Frame(0.02f);
		foreach (GameObject drop in drops)
		{
			// After one more frame, each drop must be reddish, tilted only a few degrees and
			// rising with velocity.y between 9 and 31.
			Assert.InRange(drop.GetComponent<SpriteRenderer>().color.r, 0.3f, 0.8f);
			Assert.InRange(drop.transform.eulerAngles.z, -4, 5);
			Assert.InRange(drop.rigidbody2D.velocity.y, 9, 31);
		}
		// 500 frames make 10 seconds. No drop may ever be seen below y -15, and none may be left
		// at the end.
		for (int frame = 0; frame < 500; frame++)
		{
			Host.Frame(0.02f);
			Assert.DoesNotContain(Host.scene, g => g.name == "Blood" && g.transform.position.y < -15);
		}
		Assert.Equal(0, Count("Blood"));
	}

	[Fact]
	public void J10_ScreamObjectExplodesAtPosAfterItsLife()
	{
		HurtScreams screams = GameObject.FindWithTag("guyParent").GetComponent<HurtScreams>();
		// The first frame must play blok.
		Assert.Contains("plays blok", Output(() => Host.Frame(0.02f)));
		// Build's trace puts the head at (1.4, 1.2, 0).
		Vector3 head = GameObject.Find("Head").transform.position;
		screams.isDestroy = true;
		// With a life of 1 s, there must be no explosion by 0.9 s, and by 1.1 s one explosion at
		// the head's position, with the guy and head gone.
		screams.life = 1;
		Host.Run(0.9f);
		Assert.Equal(0, Count("Explosion"));
		Host.Run(0.2f);
		Assert.Equal(head, Assert.Single(Host.scene, g => g.name == "Explosion").transform.position);
		Assert.Equal(0, Count("Guy") + Count("Head"));
	}

	[Fact]
	public void J11_HeartEveryTimeBetween()
	{
		// With timeBetween 2, one heart is expected after 2.1 s and two after 4.2 s.
		Host.Run(2.1f);
		Assert.Equal(1, Count("Heart"));
		Host.Run(2.1f);
		Assert.Equal(2, Count("Heart"));
	}

	[Fact]
	public void J12_ArrowFollowsTheTargetOnlyWhileHeld()
	{
		Host.Frame(0.02f);
		Transform arrow = GameObject.Find("Arrow").transform;
		// The arrow sits at the origin and the target at (4, 4), so atan2(4, 4) gives 45 degrees.
		// Moving the target to (-4, 4) changes nothing until button 0 is held; then atan2(4, -4)
		// gives 135.
		Assert.Equal(45, arrow.eulerAngles.z, 3);
		GameObject.FindWithTag("target").transform.position = new Vector3(-4, 4, 0);
		Host.Frame(0.02f);
		Assert.Equal(45, arrow.eulerAngles.z, 3);
		Input.held.Add(0);
		Host.Frame(0.02f);
		Assert.Equal(135, arrow.eulerAngles.z, 3);
	}

	[Fact]
	public void J13_TheatrePlacesOneBallAndOneHazard()
	{
		// Thirty fresh scenes give the random ball side and hazard placing many chances to land
		// outside the allowed spots.
		for (int round = 0; round < 30; round++)
		{
			Host.Clear();
			GameScene.Build();
			Host.Frame(0.02f);
			GameObject ball = Assert.Single(Host.scene, g => g.name is "HeartBall" or "IronBall");
			Assert.Contains(ball.transform.position, new[] { new Vector3(-6, 8, 0), new Vector3(6, 8, 0) });
			GameObject hazard = Assert.Single(Host.scene, g => g.name is "Cactus" or "Spikes");
			var placed = (hazard.name, hazard.transform.position, hazard.transform.eulerAngles.z);
			Assert.Contains(placed, new[]
			{
				("Cactus", new Vector3(16.7f, -9.3f, 0), 0f),
				("Spikes", new Vector3(14.1f, -10.5f, 0), 0f),
				("Spikes", new Vector3(17.75f, -6.9f, 0), 90f)
			});
		}
	}

	[Fact]
	public void J14_AdsAndStoreLinks()
	{
		Host.Frame(0.02f);
		AdsCaller ads = game.GetComponent<AdsCaller>();
		Assert.Contains("Chartboost interstitial shown", Output(ads.ShowChartBoost));
		Assert.Contains("AppLovin interstitial shown", Output(ads.ShowAppLovin));
		// ShowChartBoostOnExit must show the interstitial at once and quit about two seconds
		// later: not yet at 1.9 s, but by 2.1 s.
		Assert.Contains("Chartboost interstitial shown", Output(() => { ads.ShowChartBoostOnExit(); Host.Run(1.9f); }));
		Assert.False(Application.hasQuit);
		Output(() => Host.Run(0.2f));
		Assert.True(Application.hasQuit);

		// The link comes from the key for the store that appstore names. For any other store, only
		// the store name is expected in the output.
		PlayerPrefs.SetString("appstore", "google");
		PlayerPrefs.SetString("moreGamesPage_googlePlay", "more-google");
		Assert.Contains("OpenURL: more-google", Output(ads.MoreGame));
		PlayerPrefs.SetString("appstore", "amazon");
		PlayerPrefs.SetString("rateGameLink_amazon", "rate-amazon");
		Assert.Contains("OpenURL: rate-amazon", Output(ads.RateGame));
		PlayerPrefs.SetString("appstore", "web");
		Assert.Equal("web", Output(ads.MoreGame).Trim());
	}

	[Fact]
	public void J15_AmazonBannerOnlyForAmazonWithoutPurchase()
	{
		// For amazon with no purchase, the first frame must set up the banner with the stored ads
		// ID and show it. Google, or amazon after a purchase, must bring no banner.
		PlayerPrefs.SetString("appstore", "amazon");
		PlayerPrefs.SetString("amazon_amazonAdsID", "test-ads-id");
		Assert.Contains("set up with ads ID test-ads-id", Output(() => Host.Frame(0.02f)));
		Assert.True(EasyAmazonAdsManager.bannerShown);

		foreach ((string store, int paid) in new[] { ("google", 0), ("amazon", 1) })
		{
			Host.Clear();
			PlayerPrefs.SetString("appstore", store);
			PlayerPrefs.SetInt("playerMadeAPurchase", paid);
			GameScene.Build();
			Assert.DoesNotContain("Amazon banner", Output(() => Host.Frame(0.02f)));
		}
	}

	[Fact]
	public void J16_GooglePurchaseIsUnpaidUntilBillingConfirmsIt()
	{
		PlayerPrefs.SetString("appstore", "google");
		// Four skus are expected, the products Build hands to the store.
		Assert.Contains("total skus: 4", Output(() => Host.Frame(0.02f)));
		GameObject iap = GameObject.Find("IAPPersistentObject");
		// The stub fails every purchase, so the failure event is expected and neither cash nor the
		// purchase flag may be stored.
		Assert.Contains("purchaseFailedEvent", Output(() => iap.SendMessage("TryToConsumeProduct", "50000wrongwaydodge")));
		Assert.Equal(0, PlayerPrefs.GetInt("totalCash") + PlayerPrefs.GetInt("playerMadeAPurchase"));

		// Only the billing's confirmation completes the purchase: totalCash reaches 50000,
		// matching the product, the purchase flag is set and the Amazon banner is hidden.
		Assert.Contains("Amazon banner hidden", Output(() => GoogleIAB.confirmPurchase("50000wrongwaydodge")));
		Assert.Equal(50000, PlayerPrefs.GetInt("totalCash"));
		Assert.Equal(1, PlayerPrefs.GetInt("playerMadeAPurchase"));
		Assert.Contains("TryToRestorePurchases", Output(() => iap.SendMessage("TryToRestorePurchases")));
	}

	[Fact]
	public void J16_AmazonAsksItemDataAfterFiveSeconds_PurchaseUnpaid()
	{
		PlayerPrefs.SetString("appstore", "amazon");
		// Amazon asks for item data after five seconds, so there is nothing by 4.9 s and the four
		// items arrive by 5.1 s.
		Assert.DoesNotContain("itemDataRequestFinishedEvent", Output(() => Host.Run(4.9f)));
		Assert.Contains("avaiable items: 4", Output(() => Host.Run(0.2f)));
		Assert.Contains("purchaseFailedEvent", Output(() => GameObject.Find("IAPPersistentObject").SendMessage("TryToConsumeProduct", GameScene.products[0])));
		Assert.Equal(0, PlayerPrefs.GetInt("totalCash"));
	}
}
