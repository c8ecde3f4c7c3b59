/*
 * Scene tests build small graphs of game objects on the Level base, run them for a number of
 * frames or seconds, and check the positions, colours, meshes, audio and GUI state that result.
 * They cover input, triggers, fades, followers, flocking, cart physics and scenery. The static
 * helpers at the top create positioned objects, a tagged main camera, trigger boxes, tolerance
 * checks and a one-frame click, and each test combines them. Most tests set a component's fields
 * before passing its object to Place. Input is set before the frames that read it. Several
 * expected values assume a 1/30-second frame step, 384 pixels to half the screen height, and 5
 * world units for that half height in orthographic views.
 */
using UnityEngine;
using Xunit;

public class EngineSceneTests : Level
{
	/// <summary>
	/// Wraps Make and moves the new object to a world position, so callers can chain component
	/// setup onto the result.
	/// </summary>
	static GameObject At(string name, float x, float y, float z)
	{
		GameObject go = Make(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The MainCamera tag is what lets Camera.main find this camera later, for example in the
	/// underwater test. The flag picks an orthographic or a perspective projection.
	/// </summary>
	static Camera MainCam(bool ortho)
	{
		GameObject go = Make("cam");
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = ortho;
		Place(go);
		return cam;
	}

	static BoxCollider Box(GameObject go, string tag, float size)
	{
		go.tag = tag;
		// Reuses a BoxCollider that is already there, so calling Box on an object that has one
		// never adds a second collider. The size is the edge length of a cube.
		BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		// Boxes are triggers by default. Callers that need a solid body set isTrigger back to
		// false on the returned collider.
		box.isTrigger = true;
		box.size = Vector3.one * size;
		return box;
	}

	static void Near(float expected, float actual, float tolerance = 0.01f)
	{
		// The check is inclusive at both ends, with a default slack of 0.01.
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Compares the distance between the two vectors against 1e-3 and puts both values in the
		// failure message.
		Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
	}

	/// <summary>
	/// Holds the button for one frame and releases it for the next. A handler therefore sees both
	/// the press and the release, and the button is left up afterwards.
	/// </summary>
	static void Click(float x, float y)
	{
		Input.SetMousePosition(new Vector3(x, y, 0f));
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	static GameObjectActivationTrigger Toggle(GameObject go, GameObject target)
	{
		// Layer 8 is the one the tap test's triggerMask (1 << 8) selects.
		go.layer = 8;
		GameObjectActivationTrigger t = go.AddComponent<GameObjectActivationTrigger>();
		// Toggle mode makes every activation flip the targets, so repeated clicks alternate their
		// state.
		t.toggle = true;
		t.targets = new[] { target };
		return t;
	}

	[Fact]
	public void Tap_TapsEnabledTriggersUpToABlockerElseSendsGnartToTheWaypoint()
	{
		MainCam(false);
		GameObject im = Make("input");
		InputManager input = im.AddComponent<InputManager>();
		// Only tapping is tested here, so moving and dragging are turned off to keep the clicks
		// from doing anything else.
		input.movingEnabled = input.draggingEnabled = false;
		// The three masks split the layers: 8 for triggers, 9 for blockers and 10 for waypoints.
		input.triggerMask = 1 << 8;
		input.blockMask = 1 << 9;
		input.waypointMask = 1 << 10;
		Place(im);
		GameObject lampA = Make("lampA"), lampB = Make("lampB"), lampC = Make("lampC");
		GameObjectActivationTrigger a = Toggle(At("a", 2f, 0f, 10f), lampA);
		// Adds a second trigger component to the same object, aimed at lampC, which starts
		// deactivated. The asserts below expect it never to fire.
		Toggle(a.gameObject, lampC).activatedAtStart = false;
		a.blockRay = true;
		Place(a.gameObject);
		Place(Toggle(At("b", 4f, 0f, 20f), lampB).gameObject);
		// The pixel whose ray from the perspective camera at the origin passes (2,0,10) and (4,0,20).
		float px = 512f * (1f + 2f / (10f * Mathf.Tan(30f * Mathf.Deg2Rad) * 4f / 3f));
		// A y of 384 is the middle row, so the ray stays in the y=0 plane and passes through both
		// triggers.
		Click(px, 384f);
		// Trigger a blocks the ray, so only lampA flips. Once blocking is off, the same click
		// reaches b as well, flipping lampA back and lampB on.
		Assert.True(lampA.active);
		Assert.False(lampB.active || lampC.active);
		a.blockRay = false;
		Click(px, 384f);
		Assert.False(lampA.active);
		Assert.True(lampB.active);
		// The wall sits at (3,0,15), on the ray between a and b, on blocker layer 9. The third
		// click toggles lampA again but stops before b, so lampB keeps its state.
		GameObject wall = At("wall", 3f, 0f, 15f);
		wall.layer = 9;
		wall.AddComponent<BoxCollider>();
		Place(wall);
		Click(px, 384f);
		Assert.True(lampA.active && lampB.active);

		iTweenPath path = Make("path").AddComponent<iTweenPath>();
		path.pathName = "GnartPath";
		// The path runs 10 units along x at z=30, from x=0 to x=10.
		path.nodes.Add(new Vector3(0f, 0f, 30f));
		path.nodes.Add(new Vector3(10f, 0f, 30f));
		Place(path.gameObject);
		GameObject g = Make("gnart");
		g.AddComponent<AudioSource>();
		Animation anim = g.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip("idle", 1f);
		anim.AddClip(clip);
		GnartController gnart = g.AddComponent<GnartController>();
		gnart.characterAnimation = anim;
		// Every animation slot shares the one idle clip, so any animation the controller asks for
		// exists.
		gnart.lookAround = gnart.idleAnimation = gnart.confusedLook = gnart.achingTooth = gnart.blinking = gnart.running = clip;
		gnart.runSpeed = 1f;
		Place(g);
		// The waypoint mirrors a's x about the centre column, so the mirrored pixel 1024 − px
		// (about 379) hits it.
		GameObject spot = At("waypoint", -2f, 0f, 10f);
		spot.layer = 10;
		spot.AddComponent<BoxCollider>();
		spot.AddComponent<Waypoint>().Init(0.5f);
		Place(spot);
		Click(1024f - px, 384f);
		Seconds(1f);
		// A percentage of 0.5 on the 10-unit path means x = 0 + 0.5 × 10 = 5, which is why x is
		// checked between 4.5 and 5.5.
		Assert.InRange(gnart.GetPercentage(), 0.5f, 0.54f);
		Assert.InRange(g.transform.position.x, 4.5f, 5.5f);
	}

	[Fact]
	public void CreateTextbox_BuildsANineSliceMeshOrOnlyAnArea()
	{
		Texture2D skin = new Texture2D(64, 64);
		TextboxController skinned = Make("skinned").AddComponent<TextboxController>();
		skinned.mainSkin = skin;
		// With a 64-pixel skin, a 16-pixel corner spans 16/64 = 0.25 in UV, which matches uv[1] =
		// (0.25, 1).
		skinned.cornerSize = 16;
		skinned.useFillColor = true;
		skinned.fillColor = Color.red;
		TextboxController plain = Make("plain").AddComponent<TextboxController>();
		Place(skinned.gameObject);
		Place(plain.gameObject);
		Frames(1);
		TextBox box = skinned.CreateTextbox(new Rect(10f, 20f, 200f, 100f));
		Assert.Equal(new Rect(10f, 20f, 200f, 100f), box.GetArea());
		Mesh mesh = box.GetComponent<MeshFilter>().mesh;
		// 32 vertices and 48 indices mean eight border quads of 4 vertices and 2 triangles each.
		// The centre is drawn by the separate Filler child, not by this mesh.
		Assert.Equal(32, mesh.vertices.Length);
		Assert.Equal(48, mesh.triangles.Length);
		// Vertices are local to the box, so the first one is the top-left corner at the rect
		// height of 100.
		Assert.Equal(new Vector3(0f, 100f, 0f), mesh.vertices[0]);
		Assert.Equal(new Vector2(0.25f, 1f), mesh.uv[1]);
		Assert.Equal(new Vector3(0f, 0f, -1f), mesh.normals[5]);
		Assert.Same(skin, box.renderer.material.mainTexture);
		Assert.Equal("Transparent/Cutout/Soft Edge Unlit", box.renderer.material.shader.name);
		Transform filler = box.transform.Find("Filler");
		Assert.Equal(Color.red, filler.renderer.material.color);
		// The filler's inner corner sits one corner size in from the far edges: 200 − 16 = 184 and
		// 100 − 16 = 84.
		Assert.Equal(new Vector3(184f, 84f, 0f), filler.GetComponent<MeshFilter>().mesh.vertices[1]);
		// With no skin, this int overload returns only an area, scaled so that 348 becomes 10 and
		// 174 becomes 5, with no mesh.
		TextBox bare = plain.CreateTextbox(348, 0, 348, 174);
		Assert.Equal(new Rect(10f, 0f, 10f, 5f), bare.GetArea());
		Assert.Null(bare.GetComponent<MeshFilter>());
		Frames(1);
	}

	[Fact]
	public void CameraFade_HoldsBlackThenFadesInAndOutAtTheRate()
	{
		MainCam(false).gameObject.AddComponent<CameraFade>();
		Seconds(0.9f);
		// At 0.9 s the fade is still fully opaque. It draws at depth −1000 over a rect 10 pixels
		// larger than the 1024×768 screen on every side.
		Assert.Equal(1f, GUI.LabelColor.a);
		Assert.Equal(-1000, GUI.LabelDepth);
		Assert.Equal(new Rect(-10f, -10f, 1044f, 788f), GUI.LabelRect);
		Seconds(1.1f);
		// At 2.0 s in total, alpha is halfway, with a slack of 0.03.
		Near(0.5f, GUI.LabelColor.a, 0.03f);
		Seconds(1.5f);
		CameraFade.FadeOutMain(0.5f);
		Frames(6);
		// Six frames at 1/30 s make 0.2 s, and 0.2 / 0.5 = 0.4 alpha into the fade-out.
		Near(0.4f, GUI.LabelColor.a);
	}

	[Fact]
	public void LanguageSelector_KeepsOnlyTheCurrentLanguage()
	{
		// The selector keeps the child of signs whose name matches the language, NO here, together
		// with its descendants, and deactivates EN.
		GameManager.Instance.language = "NO";
		GameObject signs = Place(Make("signs")), en = Place(Make("EN")), no = Place(Make("NO")), text = Place(Make("text"));
		en.transform.parent = signs.transform;
		no.transform.parent = signs.transform;
		text.transform.parent = no.transform;
		GameObject selector = Make("selector");
		selector.AddComponent<LanguageSelector>().languageObjects = new[] { signs };
		Place(selector);
		Assert.True(signs.active && no.active && text.active);
		Assert.False(en.active);
	}

	[Fact]
	public void InputIndicator_HoldFollowsThePointerAndATapBursts()
	{
		Camera cam = MainCam(true);
		GameObject hold = Engine.Prefab("hold"), tap = Engine.Prefab("tap");
		InputIndicator ind = Make("indicator").AddComponent<InputIndicator>();
		ind.particleHoldPrefab = hold.AddComponent<ParticleEmitter>();
		ind.particleTapPrefab = tap.AddComponent<ParticleEmitter>();
		ind.cameraToIndicateOn = cam;
		Place(ind.gameObject);
		Input.SetMousePosition(new Vector3(512f, 384f, 0f));
		Input.SetMouseButton(0, true);
		Frames(1);
		GameObject held = GameObject.Find("hold(Clone)");
		Assert.True(held.particleEmitter.emit);
		// The pointer moves 76.8 pixels on each axis from the centre. At 384 pixels per 5 units
		// that is exactly one world unit, so the particles land at (1,1) at the indicator depth of
		// 100.
		Input.SetMousePosition(new Vector3(588.8f, 460.8f, 0f));
		Frames(1);
		Near(new Vector3(1f, 1f, 100f), held.transform.position);
		Input.SetMouseButton(0, false);
		Frames(1);
		GameObject burst = GameObject.Find("tap(Clone)");
		// On release, the hold emitter stops and a single burst is fired at the same spot.
		Assert.False(held.particleEmitter.emit || burst.particleEmitter.emit);
		Assert.Equal(1, burst.particleEmitter.emittedBursts);
		Near(new Vector3(1f, 1f, 100f), burst.transform.position);
		Seconds(1.5f);
		// Both clones are destroyed within 1.5 s, and the Unity object comparison then reports
		// them as null.
		Assert.True(held == null && burst == null);
		Input.SetMouseButton(0, true);
		// A press held for 0.5 s counts as a hold, not a tap, so releasing it spawns no burst.
		Seconds(0.5f);
		Input.SetMouseButton(0, false);
		Frames(1);
		Assert.Null(GameObject.Find("tap(Clone)"));
	}

	[Fact]
	public void AlignToScreen_And_DebugSlider()
	{
		Camera cam = MainCam(true);
		cam.transform.position = new Vector3(1f, 2f, 0f);
		AlignToScreen align = At("icon", 0f, 0f, 7f).AddComponent<AlignToScreen>();
		align.guiCam = cam;
		align.offset = new Vector2(0.5f, 0.5f);
		Place(align.gameObject);
		Place(Make("debug")).AddComponent<DebugSlider>().on = true;
		GUI.SetSlider(0.5f);
		Frames(1);
		// The icon sits on the left and bottom screen edges plus the offset. For x: 1 − 512 ×
		// 5/384 + 0.5 ≈ −5.17. For y: 2 − 5 + 0.5 = −2.5. z is kept at 7.
		Near(new Vector3(1.5f - 512f * 5f / 384f, -2.5f, 7f), align.transform.position);
		// The debug slider value of 0.5 becomes the time scale, and the Reset button restores 1.
		Assert.Equal(0.5f, Time.timeScale);
		GUILayout.Press("Reset");
		Frames(1);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Followers_BibiBobsLessWhileGnartMoves_FollowTargetEases()
	{
		GameObject gnart = Place(Make("gnart"));
		Rigidbody body = gnart.AddComponent<Rigidbody>();
		body.useGravity = false;
		BibiBehavior bibi = Make("bibi").AddComponent<BibiBehavior>();
		bibi.bibiTransform = bibi.transform;
		bibi.gnartRigidbody = body;
		bibi.bibiOffset = new Vector3(0f, 2f, 0f);
		bibi.moveSpeed = 3f;
		bibi.deltaAmplitude = 2f * Mathf.PI;
		Place(bibi.gameObject);
		// Samples 30 frames and returns the largest vertical distance from the rest height y=2,
		// which is the bibiOffset above the origin.
		System.Func<float> sway = () =>
		{
			float most = 0f;
			for(int i = 0; i < 30; i++)
			{
				Frames(1);
				most = System.Math.Max(most, System.Math.Abs(bibi.transform.position.y - 2f));
			}
			return most;
		};
		Seconds(3f);
		float idle = sway();
		Assert.True(idle < bibi.idleAmplitude);
		body.velocity = new Vector3(1f, 0f, 0f);
		Seconds(1f);
		// Once gnart moves at 1 unit/s, the bobbing must drop below 70% of its idle size while
		// bibi stays within 1 unit of gnart on x.
		Assert.True(sway() < idle * 0.7f);
		Near(gnart.transform.position.x, bibi.transform.position.x, 1f);

		GameObject target = Place(At("target", 4f, 0f, 0f));
		target.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		FollowTarget follow = Make("follower").AddComponent<FollowTarget>();
		follow.followTransform = target.transform;
		follow.moveSpeed = follow.turnSpeed = 3f;
		Place(follow.gameObject);
		Frames(1);
		// The follower eases toward x=1.5, not the target's x of 4, closing moveSpeed × dt of the
		// gap each frame: 3/30 × 1.5 = 0.15 after one frame.
		Near(0.15f, follow.transform.position.x);
		Seconds(3f);
		Near(new Vector3(1.5f, 0f, 0f), follow.transform.position);
		// After 3 s the rotation matches the target's exactly, not just approximately.
		Assert.True(follow.transform.rotation == target.transform.rotation);
	}

	[Fact]
	public void Underwater_JelliesDriftHideAtFinishAndCountWhenGodaTouchesThem()
	{
		MainCam(true);
		GameObject goda = At("goda", 0f, -3f, 10f);
		// Goda is a solid box, not a trigger, so the jellies' trigger boxes register contact with
		// it.
		Box(goda, "Untagged", 1f).isTrigger = false;
		AudioSource voice = goda.AddComponent<AudioSource>();
		GodaController gc = goda.AddComponent<GodaController>();
		gc.startPosition = Place(At("start", 0f, -3f, 10f));
		gc.jellyCounterText = goda.AddComponent<SpriteText>();
		Place(goda);
		GameObject prefab = Engine.Prefab("jelly");
		Box(prefab, "Jelly", 1f);
		JellyFish jf = prefab.AddComponent<JellyFish>();
		jf.swimAnim = prefab.AddComponent<Animation>();
		jf.swim = new AnimationClip("swim", 1f);
		jf.swimAnim.AddClip(jf.swim);
		JellyEmitter je = At("emitter", 3f, 0f, 10f).AddComponent<JellyEmitter>();
		je.jellyPrefab = jf;
		// Equal min and max values make each spawn predictable: a jelly every 3 s at height 0.2
		// moving at 4 units/s.
		je.spawnMinTime = je.spawnMaxTime = 3f;
		je.spawnMinHeight = je.spawnMaxHeight = 0.2f;
		je.spawnMinSpeed = je.spawnMaxSpeed = 4f;
		je.spawnScales = new[] { 1f };
		AudioClip blub = AudioClip.Create("blub", 1f);
		je.audioClips = new[] { blub };
		Place(je.gameObject);
		Box(Place(At("finish", -4f, 0f, 10f)), "Finish", 1f);
		Seconds(3.1f);
		JellyFish jelly = (JellyFish)Object.FindObjectOfType(typeof(JellyFish));
		Seconds(1.6f);
		// The first jelly, spawned at x=3 and heading for the finish box at x=−4, is hidden on
		// reaching it. That counts nothing, so the counter stays at "0".
		Assert.False(jelly.gameObject.active);
		Assert.Equal("0", gc.jellyCounterText.Text);
		// The press is at 0.2 / 5 × 384 pixels above the centre, which is world height 0.2, so
		// goda is pulled onto the jellies' lane.
		Input.SetMousePosition(new Vector3(512f, 384f + 0.2f / 5f * 384f, 0f));
		Input.SetMouseButton(0, true);
		Seconds(1.5f);
		Assert.Same(jelly, Object.FindObjectOfType(typeof(JellyFish)));
		// The emitter reuses the hidden jelly instead of making a new one, so exactly one
		// JellyFish exists.
		Assert.Single(Object.FindObjectsOfType(typeof(JellyFish)));
		Seconds(0.5f);
		Assert.False(jelly.gameObject.active);
		Assert.Equal("1", gc.jellyCounterText.Text);
		// Touching the jelly hides it, counts it, and plays the emitter's only clip through goda's
		// audio source.
		Assert.True(voice.isPlaying && voice.clip == blub);
		Camera.main.transform.position = new Vector3(0f, 0f, -5f);
		Seconds(1f);
		// Moving the camera leaves goda's depth at 10.
		Near(10f, goda.transform.position.z);
	}

	[Fact]
	public void SwimmingFrog_SinksWhilePressedRisesOtherwiseEasingAtTheLimit()
	{
		SwimmingFrogController frog = At("frog", 0f, 84f, 0f).AddComponent<SwimmingFrogController>();
		Place(frog.gameObject);
		Input.SetKey(KeyCode.Space, true);
		Seconds(1f);
		// The frog sinks one unit per second while space is held.
		Near(83f, frog.transform.position.y);
		Input.SetKey(KeyCode.Space, false);
		Seconds(3f);
		// When released, it rises and eases toward a ceiling at 85 without passing it.
		Assert.InRange(frog.transform.position.y, 84.99f, 85f);
	}

	[Fact]
	public void Flock_SpawnsInItsBoxAndSteersWithinSpeedBounds()
	{
		// The fixed seed makes the spawn positions repeatable.
		Random.seed = 7;
		GameObject boid = Engine.Prefab("boid");
		boid.AddComponent<Rigidbody>().useGravity = false;
		boid.AddComponent<BoidFlocking>();
		GameObject go = Make("flock");
		BoidController flock = go.AddComponent<BoidController>();
		flock.GetComponent<BoxCollider>().size = new Vector3(4f, 2f, 2f);
		flock.prefab = boid;
		flock.flockSize = 5;
		flock.minVelocity = 1f;
		flock.maxVelocity = 3f;
		flock.target = new GameObject("target").transform;
		flock.target.localPosition = new Vector3(10f, 0f, 0f);
		go.transform.position = new Vector3(0f, 5f, 0f);
		Place(go);
		BoidWatcher watcher = new GameObject("watcher").AddComponent<BoidWatcher>();
		watcher.boidController = flock;
		Frames(1);
		Assert.Equal(5, go.transform.childCount);
		Vector3 sum = Vector3.zero;
		foreach(Transform t in go.transform)
		{
			// The 4×2×2 box is centred on the flock object, so local x stays within ±2 and y
			// within ±1.
			Assert.InRange(t.localPosition.x, -2f, 2f);
			Assert.InRange(t.localPosition.y, -1f, 1f);
			sum += t.localPosition;
		}
		// flockCenter is the mean of the boids' local positions, not a world position.
		Assert.Equal(sum / 5f, flock.flockCenter);

		Seconds(2f);
		foreach(Transform t in go.transform)
		{
			// Every boid's speed stays within minVelocity and maxVelocity, with 0.01 slack.
			Assert.InRange(t.rigidbody.velocity.magnitude, 0.99f, 3.01f);
		}
		Assert.True(flock.flockVelocity.x > 0f);
		// Adding the flock's position turns the local centre into world space. The watcher must
		// face it to within about 8°.
		Vector3 toCenter = (flock.flockCenter + go.transform.position - watcher.transform.position).normalized;
		Assert.True(Vector3.Dot(toCenter, watcher.transform.forward) > 0.99f);
	}

	[Fact]
	public void Cart_PushesHarderWhileHeldKeepsMinSpeedRightsItselfAndRespawns()
	{
		GameObject cart = At("cart", 0f, 0f, 0f);
		Box(cart, "Player", 1f).isTrigger = false;
		Rigidbody body = cart.AddComponent<Rigidbody>();
		body.useGravity = false;
		Animation anim = cart.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip("ride", 1f);
		anim.AddClip(clip);
		cartAnimationController ac = cart.AddComponent<cartAnimationController>();
		ac.target = body;
		ac.cart = ac.character = anim;
		ac.cartClip = ac.characterClip = clip;
		cartBehavior cb = cart.AddComponent<cartBehavior>();
		cb.target = body;
		cb.aniController = ac;
		cb.particles = cart.AddComponent<ParticleEmitter>();
		Place(cart);
		Box(Place(Make("ground")), "Ground", 200f);
		Frames(1);
		// After one frame the cart moves at −10 on x, and y has changed by 200 × 1/30.
		Near(new Vector3(-10f, -200f / 30f, 0f), body.velocity);
		// The ride animation runs at 0.1 × the cart's speed.
		Near(0.1f * body.velocity.magnitude, anim["ride"].speed);
		Input.SetMouseButton(0, true);
		Frames(1);
		// Holding the button pushes y down to −1280/30 in one frame and stops the animation.
		Near(-1280f / 30f, body.velocity.y);
		Assert.Equal(0f, anim["ride"].speed);
		GameObject flight = At("flight", cart.transform.position.x, 0f, 0f);
		flight.AddComponent<CartInFlightBehavior>();
		Box(flight, "Untagged", 50f);
		Place(flight);
		Frames(1);
		// Inside the flight box the cart is no longer weightable. The next frame adds only the
		// plain 200/30 drop, not the held push.
		Assert.False(cb.weightable);
		float vy = body.velocity.y;
		Frames(1);
		Near(vy - 200f / 30f, body.velocity.y);
		Input.SetMouseButton(0, false);
		body.velocity = Vector3.zero;
		Frames(1);
		// From rest, with the button up, one frame gives x = −25/6 − 10.
		Near(-25f / 6f - 10f, body.velocity.x);
		cart.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
		Frames(1);
		// Turned upside down, the cart is back upright within one frame.
		Near(1f, cart.transform.up.y);
		GameObject spawn = Place(At("spawn", 0f, 500f, 0f));
		Respawner pit = Make("pit").AddComponent<Respawner>();
		pit.transform.position = cart.transform.position;
		pit.spawnPosition = spawn;
		Box(pit.gameObject, "Untagged", 10f);
		Place(pit.gameObject);
		Frames(1);
		// Overlapping the pit's box moves the cart to the spawn object's position.
		Near(spawn.transform.position, cart.transform.position);
		cart.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		Frames(2);
		// Tipped onto its side, the cart gains positive z angular velocity within two frames.
		Assert.True(body.angularVelocity.z > 0f);
	}

	[Fact]
	public void Wheels_SparkOnAHardImpactAndKeepTheirPlace()
	{
		GameObject wheel = At("wheel", 1f, 0f, 0f);
		wheel.transform.parent = Place(Make("cart")).transform;
		Wheels w = wheel.AddComponent<Wheels>();
		w.particles = wheel.AddComponent<ParticleEmitter>();
		w.particles.emit = false;
		w.sparkSound = wheel.AddComponent<AudioSource>();
		w.sparkSound.clip = AudioClip.Create("spark", 2f);
		Place(wheel);
		Frames(1);
		// The spark threshold lies between impacts of 30 and 60. The smaller one leaves particles
		// and sound off.
		wheel.SendMessage("OnCollisionEnter", new Collision { impactForceSum = new Vector3(0f, 30f, 0f) });
		Assert.False(w.particles.emit || w.sparkSound.isPlaying);
		wheel.SendMessage("OnCollisionEnter", new Collision { impactForceSum = new Vector3(0f, 60f, 0f) });
		Assert.True(w.particles.emit && w.sparkSound.isPlaying);
		wheel.transform.localPosition += new Vector3(0f, 0.3f, 0f);
		Frames(1);
		// The wheel snaps back to its local start of (1,0,0) one frame after being displaced.
		Near(new Vector3(1f, 0f, 0f), wheel.transform.localPosition);
		Seconds(0.5f);
		// The spark emission stops by itself within 0.5 s.
		Assert.False(w.particles.emit);
	}

	[Fact]
	public void CartCamera_FollowsWithSpeedScalingAndZonesSwitchTheView()
	{
		GameObject cart = At("cart", 0f, 0f, 0f);
		Box(cart, "Player", 1f).isTrigger = false;
		Rigidbody body = cart.AddComponent<Rigidbody>();
		// A kinematic body keeps its position, while the velocity of 30 is still readable for
		// speed scaling.
		body.isKinematic = true;
		body.velocity = new Vector3(30f, 0f, 0f);
		Place(cart);
		cameraFollowScript follow = Make("cam").AddComponent<cameraFollowScript>();
		follow.target = cart.transform;
		follow.cameraPosition = Place(At("view", 0f, 50f, 0f));
		follow.cameraOffset = new Vector3(0f, 5f, -10f);
		Place(follow.gameObject);
		Seconds(3f);
		// At speed 30 the follow distance settles at z = −30, three times the configured −10,
		// while y stays at 5.
		Near(new Vector3(0f, 5f, -30f), follow.transform.position);
		foreach(bool end in new[] { false, true })
		{
			GameObject zone = Make("zone");
			// The zone overlaps the cart at the origin. A zone with end false sends the view to
			// the point at (0,50,0), and one with end true returns to following.
			Box(zone, "Untagged", 1f);
			cameraTweener tweener = zone.AddComponent<cameraTweener>();
			tweener.camera = follow;
			tweener.end = end;
			Place(zone);
			Seconds(3f);
			Near(end ? new Vector3(0f, 5f, -30f) : new Vector3(0f, 50f, 0f), follow.transform.position);
		}
	}

	[Fact]
	public void Scenery_CloudsBuoyBeltRotationRaysAndAddForce()
	{
		Random.seed = 3;
		GameObject a = Engine.Prefab("a"), b = Engine.Prefab("b");
		a.AddComponent<CloudScript>();
		b.AddComponent<CloudScript>();
		CloudScriptHandler sky = Make("sky").AddComponent<CloudScriptHandler>();
		sky.listOfClouds = new[] { a, b };
		// A lifeTime of 0.2 s is 6 frames.
		sky.lifeTime = 0.2f;
		CloudScriptHandler one = Make("one").AddComponent<CloudScriptHandler>();
		one.listOfClouds = new[] { a };
		// Equal min and max fix the single-type handler's spawn point at x=10.
		one.positionMin = one.positionMax = new Vector3(10f, 0f, 0f);
		one.lifeTime = 0.2f;
		GameObject buoy = At("buoy", 4f, 0f, 0f);
		Rigidbody buoyBody = buoy.AddComponent<Rigidbody>();
		buoyBody.useGravity = false;
		BuoyBobbingScript bob = buoy.AddComponent<BuoyBobbingScript>();
		bob.target = buoyBody;
		bob.centerOfmass = At("mark", 4f, -1f, 0f).transform;
		GameObject belt = At("belt", -33.95f, 0f, 0f);
		belt.AddComponent<ConveyerBeltUnderwaterScene>();
		RotateObject spin = Make("spin").AddComponent<RotateObject>();
		spin.rotation = new Vector3(0f, 30f, 0f);
		GodRaysScript rays = Make("rays").AddComponent<GodRaysScript>();
		rays.xAmplitude = 1f;
		GameObject push = Make("push");
		push.AddComponent<Rigidbody>().useGravity = false;
		push.AddComponent<AddForce>().selfDestruct = 0.2f;
		foreach(GameObject go in new[] { sky.gameObject, one.gameObject, buoy, belt, spin.gameObject, rays.gameObject, push })
		{
			Place(go);
		}
		buoy.SendMessage("ButtonTrigger");
		push.SendMessage("Activate");
		Frames(3);
		Transform first = sky.transform.GetChild(0);
		// Under seed 3, the first cloud is expected 2/30 right of x = −5.
		Near(-5f + 2f / 30f, first.position.x);
		Near(1f, buoyBody.angularVelocity.x);
		// The centre of mass takes the marker's offset from the buoy, one unit down.
		Near(new Vector3(0f, -1f, 0f), buoyBody.centerOfMass);
		// The belt starts at its left end, wraps to 16.9, and moves left by one frame's 1/30.
		Near(16.9f - 1f / 30f, belt.transform.position.x);
		// 30°/s for 3 frames of 1/30 s gives 3°.
		Near(3f, spin.transform.eulerAngles.y);
		// The rays sway as sin(t) at amplitude 1, with t = 3/30.
		Near((float)System.Math.Sin(3 / 30.0), rays.transform.position.x);
		Near(-0.5f, push.rigidbody.velocity.x);
		Frames(4);
		// After 7 frames (0.23 s), both the first cloud and the pushed body have passed their 0.2
		// s life and are destroyed.
		Assert.True(first == null && push == null);
		string names = "";
		foreach(Transform cloud in sky.transform)
		{
			// Builds a string of each cloud's prefab letter in spawn order, so the next check
			// shows that no prefab follows itself.
			names += cloud.name[0];
		}
		Assert.InRange(names.Length, 5, 8);
		Assert.DoesNotContain("aa", names);
		Assert.DoesNotContain("bb", names);
		Frames(2);
		// With one prefab and a fixed spawn point, exactly one cloud child exists.
		Assert.Equal(1, one.transform.childCount);
	}

	[Fact]
	public void TouchLook_DragTurnsWithinLimitsAndEasesBack()
	{
		GameObject head = Make("head");
		head.AddComponent<Rigidbody>().useGravity = false;
		TouchLook look = head.AddComponent<TouchLook>();
		look.minimumX = -90f;
		look.maximumX = 90f;
		Place(head);
		Input.SetMousePosition(new Vector3(100f, 100f, 0f));
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMousePosition(new Vector3(102f, 100f, 0f));
		Frames(1);
		// A 2-pixel drag turns the head 30°, which is 15° per pixel. The turn holds while the
		// button stays down.
		Near(30f, head.transform.eulerAngles.y);
		Seconds(1f);
		Near(30f, head.transform.eulerAngles.y);
		Assert.True(head.rigidbody.freezeRotation);
		Input.SetMouseButton(0, false);
		Seconds(0.5f);
		Near(30f, head.transform.eulerAngles.y);
		Seconds(1.5f);
		// The head keeps its angle for 0.5 s after release, then eases back to identity within
		// another 1.5 s.
		Assert.True(head.transform.rotation == Quaternion.identity);
		Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-1f, 0f) });
		Frames(1);
		// A touch moving −1 pixel gives +15°, the opposite sign from the mouse drag above, at the
		// same 15° per pixel.
		Near(15f, head.transform.eulerAngles.y);
	}

	[Fact]
	public void Tools_TriangulateStripNormalsGLQuadAndClosestJoint()
	{
		// A 4×4 square with a triangular notch cut from its top edge: 16 − 4 = 12 area, with 5
		// corners giving 3 triangles.
		Vector2[] p = { new Vector2(0f, 0f), new Vector2(4f, 0f), new Vector2(4f, 4f), new Vector2(2f, 2f), new Vector2(0f, 4f) };
		int[] t = new Triangulator(p).Triangulate();
		float area = 0f;
		for(int i = 0; i < t.Length; i += 3)
		{
			Vector2 u = p[t[i + 1]] - p[t[i]], v = p[t[i + 2]] - p[t[i]];
			area += (u.x * v.y - u.y * v.x) / 2f;
		}
		Assert.Equal(9, t.Length);
		// The sign of the shoelace sum depends on winding, so only its magnitude is checked.
		Near(12f, System.Math.Abs(area));

		GameObject strip = Make("strip");
		strip.AddComponent<triangleTest>();
		Place(strip);
		GameObject quad = Make("quad");
		quad.AddComponent<testOnPostRender>().mat = new Material(Shader.Find("Unlit"));
		Place(quad);
		Frames(1);
		Mesh mesh = strip.GetComponent<MeshFilter>().mesh;
		// A six-vertex strip alternates its winding every triangle so all faces point the same
		// way.
		Assert.Equal(new[] { 0, 1, 2, 1, 3, 2, 2, 3, 4, 3, 5, 4 }, mesh.triangles);
		Assert.All(mesh.normals, n => Assert.Equal(new Vector3(0f, 0f, -1f), n));
		Assert.Equal(GL.TRIANGLE_STRIP, GL.DrawnMode);
		Assert.Equal(new[] { new Vector3(0.25f, 0.5f, 0f), new Vector3(0f, 0.5f, 0f), new Vector3(0.25f, 0.25f, 0f), new Vector3(0f, 0.25f, 0f) }, GL.DrawnVertices);
		// The quad is drawn in orthographic mode, and every matrix push is matched by a pop.
		Assert.True(GL.DrawnOrtho && GL.MatrixDepth == 0);

		test joints = Place(Make("joints")).AddComponent<test>();
		joints.joints = new[] { Vector3.zero, new Vector3(5f, 0f, 0f), new Vector3(2f, 2f, 0f) };
		joints.point = new Vector3(4f, 1f, 0f);
		// (5,0) is the nearest joint to (4,1): about 1.41 away, against 2.24 for (2,2) and 4.12
		// for the origin.
		Assert.Equal(new Vector3(5f, 0f, 0f), joints.ClosesJoint());
	}

	/// <summary>
	/// Builds a coloured object whose MethodTrigger calls FadeMaterial.StartFade by name, fading
	/// alpha to fadeTo over time seconds.
	/// </summary>
	static MethodTrigger Fader(string name, Color colour, float fadeTo, float time)
	{
		GameObject go = Make(name);
		go.AddComponent<MeshRenderer>().material.color = colour;
		FadeMaterial fade = go.AddComponent<FadeMaterial>();
		fade.fadeTo = fadeTo;
		fade.time = time;
		MethodTrigger t = go.AddComponent<MethodTrigger>();
		t.scriptWithMethodToInvoke = fade;
		t.methodToInvoke = "StartFade";
		Place(go);
		return t;
	}

	[Fact]
	public void FadeMaterial_MethodTriggersFadeEachAlphaKeepingTheColour()
	{
		MethodTrigger rock = Fader("rock", Color.red, 0.25f, 2f);
		MethodTrigger tree = Fader("tree", Color.white, 0.5f, 1f);
		// An OTHER activation fires only when another trigger triggers it. Here the rock's tap
		// does that.
		tree.activationType = BaseTrigger.ActivationTypes.OTHER;
		rock.triggerOtherTriggers = new BaseTrigger[] { tree };
		Frames(1);
		rock.Tap();
		Seconds(1.1f);
		Assert.Equal(new Color(1f, 1f, 1f, 0.5f), tree.renderer.material.color);
		// The rock fades linearly from 1 to 0.25 over 2 s, so at 1.1 s alpha is 1 − 0.75 × 0.55 ≈
		// 0.59.
		Near(0.59f, rock.renderer.material.color.a, 0.05f);
		Seconds(1f);
		// Only alpha changes, so the red channel is kept.
		Assert.Equal(new Color(1f, 0f, 0f, 0.25f), rock.renderer.material.color);
	}

	[Fact]
	public void FootSteps_AnEntryOrACollisionPlaysTheStepOnceAtAForwardPitch()
	{
		Random.seed = 1;
		GameObject volume = Make("steps");
		Box(volume, "Untagged", 2f);
		FootSteps steps = volume.AddComponent<FootSteps>();
		steps.footStep = volume.AddComponent<AudioSource>();
		steps.footStep.clip = AudioClip.Create("step", 0.5f);
		steps.footStep.loop = true;
		Place(volume);
		GameObject walker = At("walker", 10f, 0f, 0f);
		walker.AddComponent<BoxCollider>();
		Place(walker);
		Frames(1);
		// Looping is turned off at start, and nothing plays while the walker is outside the 2-unit
		// box.
		Assert.False(steps.footStep.loop || steps.footStep.isPlaying);
		walker.transform.position = Vector3.zero;
		Frames(1);
		Assert.True(steps.footStep.isPlaying);
		Assert.InRange(steps.footStep.pitch, 0.8f, 1.2f);
		Seconds(0.6f);
		// A 0.5 s clip that has stopped by 0.6 s proves a single play, not a loop.
		Assert.False(steps.footStep.isPlaying);
		volume.SendMessage("OnCollisionEnter", new Collision());
		Assert.True(steps.footStep.isPlaying);
		Assert.InRange(steps.footStep.pitch, 0.8f, 1.2f);
	}
}
