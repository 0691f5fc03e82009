// The start: plays the host's part that Unity plays for the game's scripts. It builds the scene that
// a scene file would hold, runs frames, delivers input, collisions and animation events, and prints
// what comes back. The game's own logic stays in src/.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// Build puts the scene together, but no script has started yet; Start and the first Update come
// with the first frame.
GameManager game = GameScene.Build();
// This runs 0.6 s of 0.02 s frames, which is past the half-second countdown that must end before a
// round begins.
Host.Run(0.6f);
Console.WriteLine("Round started: canShoot " + game.canShoot + ", best so far " + game.best);

// MoreGame and RateGame open the link stored under a key named after the store that the appstore
// pref holds.
AdsCaller ads = game.GetComponent<AdsCaller>();
ads.MoreGame();
ads.RateGame();

// Button 0 is held for one frame because the arrow follows the target only while it is held. It is
// cleared afterwards so that later frames run with no button down.
Input.held.Add(0);
GameObject.FindWithTag("target").transform.position = new Vector3(-4, 4, 0);
Host.Frame(0.02f);
Input.held.Clear();
Console.WriteLine("Arrow turned to the moved target: " + GameObject.Find("Arrow").transform.eulerAngles);

// The asteroid enters the scene when it is created. The hit is delivered by hand because no
// physics contacts are computed.
GameObject.Find("Body").SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameScene.Asteroid() });
Host.Run(1f);
// GUI.drawn is cleared at the start of each frame's OnGUI, so this reads only the last frame: one
// empty box per attempt left, then the score line.
Console.WriteLine("HUD: " + GUI.drawn.Count(d => d.text == "") + " attempt boxes, " + GUI.drawn.Last().text.Replace('\n', ' '));
Console.WriteLine("Blood drops in the air: " + Host.scene.Count(g => g.name == "Blood"));

// This ends the guy's fall by hand, so the next frame brings a new guy at the spawn point.
GameObject.FindWithTag("guyParent").SendMessage("DestroyThis");
Host.Frame(0.02f);
// The stub billing never pays, so this purchase fails and no cash is stored.
GameObject.Find("IAPPersistentObject").SendMessage("TryToConsumeProduct", GameScene.products[0]);

// Each pass spends an attempt and asks for the next one, and 0.5 s lets it come before the next
// pass. When attempts reach zero, the same request starts the end countdown instead.
while (game.attempts > 0)
{
	game.attempts--;
	game.reintiate = true;
	Host.Run(0.5f);
}
// The end countdown takes about 1.8 s, so the game is over after 2 s.
Host.Run(2f);
Console.WriteLine("Game over: " + game.isOver + ", score " + game.score + ", best " + game.best);
foreach (GameObject g in Host.scene.Where(g => g.name is "HeartBall" or "IronBall" or "Cactus" or "Spikes"))
	Console.WriteLine("Theatre: " + g.name + " at " + g.transform.position + " turned " + g.transform.eulerAngles.z);
// Quit broadcasts OnApplicationQuit and then writes PlayerPrefs to PlayerPrefs.txt.
Application.Quit();

// The scene, as the game's scene file would hold it.
public static class GameScene
{
	/// <summary>
	/// These are the four products by sku, and the same array is handed to both stores.
	/// </summary>
	public static readonly string[] products = { "5000wrongwaydodge", "50000wrongwaydodge", "500000wrongwaydodge", "5000000wrongwaydodge" };

	public static GameManager Build()
	{
		GameObject manager = new GameObject("Manager") { tag = "Manager" };
		manager.AddComponent<AudioSource>();
		manager.AddComponent<AdsCaller>();
		GameManager game = manager.AddComponent<GameManager>();
		// The manager starts with the countdown running and three attempts.
		game.counToStart = true;
		game.attempts = 3;
		// A prefab stays out of the scene; only the clones made by Instantiate are in it.
		game.girlPref = GameObject.Prefab("Girl");
		game.girlPref.tag = "Girl";
		game.guyPref = Guy();
		// The girl and the guy start at (1.4, 0, 0), the same point the tests expect after a
		// respawn.
		Object.Instantiate(game.girlPref, new Vector3(1.4f, 0, 0), Quaternion.identity);
		Object.Instantiate(game.guyPref, new Vector3(1.4f, 0, 0), Quaternion.identity);

		new GameObject("ChartboostPersistentObject").AddComponent<ChartboostPersistentObject>();
		IAPPersistentObject iap = new GameObject("IAPPersistentObject").AddComponent<IAPPersistentObject>();
		iap.googleIABProductIDs = iap.amazonProductIDs = products;
		new GameObject("AmazonAdsPersistentObject").AddComponent<AmazonAdsPersistentObject>();

		TheatreSetup theatre = new GameObject("Theatre").AddComponent<TheatreSetup>();
		theatre.heartBall = GameObject.Prefab("HeartBall");
		theatre.ironBall = GameObject.Prefab("IronBall");
		theatre.cactus = GameObject.Prefab("Cactus");
		theatre.spikes = GameObject.Prefab("Spikes");
		theatre.makeItFallPos1 = new Vector3(-6, 8, 0);
		theatre.makeItFallPos2 = new Vector3(6, 8, 0);

		GameObject target = new GameObject("Target") { tag = "target" };
		target.transform.position = new Vector3(4, 4, 0);
		new GameObject("Arrow").AddComponent<RotateArrow>();
		DrawHeart hearts = new GameObject("Hearts").AddComponent<DrawHeart>();
		hearts.heart = GameObject.Prefab("Heart");
		hearts.timeBetween = 2;
		return game;
	}

	// The ragdoll guy: a parent with the screams and the fall animation's end, a head and a body.
	static GameObject Guy()
	{
		GameObject guy = GameObject.Prefab("Guy");
		guy.tag = "guyParent";
		guy.AddComponent<AudioSource>();
		guy.AddComponent<DestroyWhenDone>();
		HurtScreams screams = guy.AddComponent<HurtScreams>();
		screams.blok = new AudioClip { name = "blok" };
		screams.smash = new AudioClip { name = "smash" };
		screams.yeah = new AudioClip { name = "yeah" };
		screams.screams.Add(new AudioClip { name = "scream" });
		screams.screams.Add(new AudioClip { name = "ouch" });
		screams.explosion = GameObject.Prefab("Explosion");
		// One blood-drop prefab is shared by the head and body emitters. Instantiate leaves a
		// field that points outside the copied tree unchanged, so cloned emitters still point at
		// this prefab.
		GameObject drop = GameObject.Prefab("Blood");
		drop.AddComponent<SpriteRenderer>();
		drop.AddComponent<Rigidbody2D>();
		drop.AddComponent<BloodPixel>();
		screams.head = Part(guy, "Head", 1.2f, drop);
		// pos is the head's transform, and inside a clone Instantiate repoints it to the cloned
		// head.
		screams.pos = screams.head.transform;
		Part(guy, "Body", 0, drop);
		return guy;
	}

	static GameObject Part(GameObject guy, string name, float y, GameObject drop)
	{
		GameObject part = GameObject.Prefab(name);
		// The parent is set first, so the position set next becomes a local offset from the guy.
		// With the guy cloned at (1.4, 0, 0), the head lands at (1.4, 1.2, 0).
		part.transform.parent = guy.transform;
		part.transform.position = new Vector3(0, y, 0);
		part.AddComponent<SpriteRenderer>();
		part.AddComponent<HingeJoint2D>();
		BloodEmitter blood = part.AddComponent<BloodEmitter>();
		blood.bloodPref = drop;
		blood.num = 5;
		part.AddComponent<HurtBehavior>();
		part.AddComponent<RemoveJoint>();
		return part;
	}

	// What the player throws: an asteroid with a trail.
	public static GameObject Asteroid()
	{
		// Unlike a prefab, a plain GameObject enters the scene at once.
		GameObject asteroid = new GameObject("Asteroid") { tag = "asteroid" };
		asteroid.AddComponent<Rigidbody2D>();
		asteroid.AddComponent<BoxCollider2D>();
		// This child is named Trail, and the tests expect it gone one frame after a hit.
		new GameObject("Trail").transform.parent = asteroid.transform;
		return asteroid;
	}
}
