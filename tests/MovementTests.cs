/*
 * Drives gameplay objects frame by frame and checks where they end up: Gnart walking and running
 * along a 20-unit path, the camera that follows him on its own path, pointer drags, triggers,
 * non-player characters and track meshes. Each test builds its level from inactive objects, sets
 * fields the way the Inspector would, then places them and advances time with Frames or Seconds at
 * 30 frames per second. Gnart(start) is the shared setup: it creates both paths, Gnart with
 * one-second looping clips, the main camera and the input manager, then runs one frame. Positions
 * are compared with Near's 0.08 tolerance, which absorbs per-frame overshoot.
 */
using UnityEngine;
using Xunit;

public class MovementTests : Level
{
	static Vector3 V(float x, float y, float z)
	{
		return new Vector3(x, y, z);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Passes when the two points lie less than 0.08 units apart; the message prints both
		// vectors so a failure shows the actual position.
		Assert.True(Vector3.Distance(expected, actual) < 0.08f, expected + " != " + actual);
	}

	static iTweenPath Path(string name, params Vector3[] nodes)
	{
		iTweenPath p = Place(Make(name)).AddComponent<iTweenPath>();
		p.pathName = name;
		// Nodes are appended in order, and their summed leg lengths decide how a percentage maps
		// to a position in the tests below.
		p.nodes.AddRange(nodes);
		return p;
	}

	/// <summary>"GnartPath" bends after 6 of its 20 units; "CameraPath" runs 20 units along x, turning from yaw 0 to 40.</summary>
	static void Paths()
	{
		// Legs of 6 units along x and 14 along z make 20 units, so percentage p lies 20·p units
		// in: 0.5 is (6,0,4), 0.4 is (6,0,2).
		Path("GnartPath", V(0, 0, 0), V(6, 0, 0), V(6, 0, 14));
		// One rotation per node, so yaw is blended with position along the path: at 0.5 the camera
		// sits at (10,3,-10) with yaw 20, at 0.75 at (15,3,-10) with yaw 30.
		Path("CameraPath", V(0, 3, -10), V(20, 3, -10)).rotations.AddRange(new[] { V(10, 0, 0), V(10, 40, 0) });
	}

	/// <summary>Adds a looping 1 s clip per named field of the script to its Animation and sets the field.</summary>
	static Animation Clips(MonoBehaviour c, params string[] fields)
	{
		// Reuses an Animation already on the object, so clips from repeated calls all land on the
		// same component.
		Animation a = c.GetComponent<Animation>() ?? c.gameObject.AddComponent<Animation>();
		foreach(string f in fields)
		{
			AnimationClip clip = new AnimationClip(f, 1f);
			a.AddClip(clip);
			a[f].wrapMode = WrapMode.Loop;
			// A name with no matching public field on the script still gets its clip added to the
			// Animation, but assigns nothing.
			if(c.GetType().GetField(f) != null)
			{
				c.GetType().GetField(f).SetValue(c, clip);
			}
		}
		return a;
	}

	/// <summary>Gnart (runs 2 units/s, walks 1) on his path at start, the main camera on its path, the input manager.</summary>
	static GnartController Gnart(float start)
	{
		Paths();
		GameObject g = Make("Gnart");
		GnartController c = g.AddComponent<GnartController>();
		c.characterAnimation = Clips(c, "lookAround", "idleAnimation", "confusedLook", "achingTooth", "blinking", "running", "walking", "lookUp", "lookDown");
		g.AddComponent<AudioSource>();
		g.AddComponent<BoxCollider>();
		g.tag = "Player";
		// Speeds are fractions of the path per second: 0.1 × 20 units gives 2 units/s running and
		// 0.05 gives 1 unit/s walking, the rates the assertions in this file are built on.
		c.runSpeed = 0.1f;
		c.walkingSpeed = 0.05f;
		c.startPosition = start;
		c.footstepRunSpeed = 0.3f;
		c.defaultFootstepSound = AudioClip.Create("step", 1f);
		// Only layer 8 counts as an obstacle; the footstep test puts its wall on that layer.
		c.mask = 1 << 8;
		GameObject cam = Make("Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraPathController>().m_GnartController = c;
		Place(cam);
		Place(g);
		Place(Make("Input")).AddComponent<InputManager>();
		// One frame lets every placed component run Start before the test acts.
		Frames(1);
		return c;
	}

	static T Trigger<T>(Vector3 at) where T : BaseTrigger
	{
		// The object is left inactive so the caller can set the trigger's fields before calling
		// Place.
		GameObject go = Make(typeof(T).Name);
		go.transform.position = at;
		return go.AddComponent<T>();
	}

	static void Hold(float x)
	{
		// Presses the left button with the pointer at the given screen x and a fixed y of 300; the
		// button stays down until Release.
		Input.SetMousePosition(V(x, 300, 0));
		Input.SetMouseButton(0, true);
	}

	static void Release()
	{
		// The frame after the button-up lets the release take effect before the next step.
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	static void Stays(GnartController g, float seconds)
	{
		float p = g.GetPercentage();
		Seconds(seconds);
		// Exact equality: any movement at all during the interval fails the test.
		Assert.Equal(p, g.GetPercentage());
	}

	[Fact]
	public void Walk_AStripOrTheAxisWalksGnartToThatEnd()
	{
		GnartController g = Gnart(0.5f);
		// A pointer at x 1000 is the forward strip: from 0.5 at 0.1 per second Gnart can reach at
		// most 0.6 in one second, and the range allows a few frames of slack.
		Hold(1000f);
		Seconds(1f);
		Assert.InRange(g.GetPercentage(), 0.56f, 0.6f);
		// Moving the held pointer to x 500 leaves Gnart in place.
		Hold(500f);
		Frames(1);
		Stays(g, 0.5f);
		Release();
		// The horizontal axis moves him backward without the pointer.
		Input.SetAxis("Horizontal", -1f);
		Seconds(1f);
		Assert.InRange(g.GetPercentage(), 0.47f, 0.55f);
		Input.SetAxis("Horizontal", 0f);
		Frames(1);
		Stays(g, 0.5f);
		// With movingEnabled off, even a full axis leaves his percentage unchanged.
		GameManager.Instance.GetObject<InputManager>().movingEnabled = false;
		Input.SetAxis("Horizontal", 1f);
		Stays(g, 0.5f);
	}

	[Fact]
	public void CameraDrag_MovesTheCameraAheadWaitsAndReturns()
	{
		GnartController g = Gnart(0.5f);
		Transform cam = Camera.main.transform;
		// Dragging the held pointer from x 600 to 400 pushes the camera ahead of Gnart, from x 10
		// (his 0.5 on the 20-unit camera path) to 11–11.2.
		Hold(600f);
		Frames(1);
		Hold(400f);
		Frames(3);
		Assert.InRange(cam.position.x, 11f, 11.2f);
		Release();
		// The camera keeps its offset for 1.3 s after release, and by 2.3 s is back at x 10 above
		// Gnart.
		Seconds(1.3f);
		Assert.InRange(cam.position.x, 11f, 11.2f);
		Seconds(1f);
		Assert.Equal(10f, cam.position.x, 3);
		Hold(600f);
		Frames(1);
		Hold(400f);
		Frames(3);
		Release();
		// After another drag, holding at x 1000 still runs Gnart forward.
		Hold(1000f);
		Seconds(1f);
		Assert.True(g.GetPercentage() > 0.55f);
		// Caught again while returning forward from behind, the camera stays behind; holding still with moving off keeps it.
		Release();
		Hold(400f);
		Frames(1);
		Hold(600f);
		Frames(3);
		Release();
		Seconds(1.6f);
		// With moving off, a fresh hold at x 600 must not drag the camera forward: it stays more
		// than half a unit behind Gnart's camera spot (20 × percentage) for the next half second.
		GameManager.Instance.GetObject<InputManager>().movingEnabled = false;
		Hold(600f);
		Frames(1);
		float x = cam.position.x;
		Assert.True(x < 20f * g.GetPercentage() - 0.5f);
		Seconds(0.5f);
		Assert.Equal(x, cam.position.x, 3);
	}

	[Fact]
	public void CameraDrag_StaysOnThePathAndKeepsTheFirstDirection()
	{
		// At 0.99 Gnart's camera spot is x 19.8; dragging ahead clamps at the path end, x 20.
		Gnart(0.99f);
		Transform cam = Camera.main.transform;
		Hold(400f);
		Frames(1);
		Hold(300f);
		Frames(2);
		Assert.Equal(20f, cam.position.x, 3);
		// Moving the held pointer the other way, to x 700, brings the camera back only to Gnart's
		// spot, 19.8.
		Hold(700f);
		Frames(1);
		Assert.Equal(19.8f, cam.position.x, 3);
	}

	[Fact]
	public void Waypoints_EveryTwoUnitsAndTheClosestSendsGnart()
	{
		GnartController g = Gnart(0f);
		GameObject prefab = Engine.Prefab("Waypoint");
		// The controller places copies of this prefab along the named path.
		prefab.AddComponent<Waypoint>();
		GameObject w = Make("Waypoints");
		WaypointController wc = w.AddComponent<WaypointController>();
		wc.m_fWaypointPath = "GnartPath";
		wc.m_Waypoint = prefab;
		wc.disabled = false;
		Place(w);
		Frames(1);
		// Nine children: one waypoint every 2 units at 2, 4, … 18 along the 20-unit path, ends
		// excluded, so child 3 sits 8 units in, at (6,0,2).
		Assert.Equal(9, w.transform.childCount);
		Near(V(6, 0, 2), w.transform.GetChild(3).position);
		// From (7,0,2.5), (6,0,2) is about 1.1 units away and (6,0,4) about 1.8, so child 3 is the
		// closest.
		Waypoint closest = wc.ClosestWayPoint(V(7, 0, 2.5f));
		Assert.Same(w.transform.GetChild(3).GetComponent<Waypoint>(), closest);
		// Tapping it sends Gnart to 8/20 = 0.4; 5 s at 2 units/s is ample for the 8 units.
		closest.Tap();
		Seconds(5f);
		Assert.InRange(g.GetPercentage(), 0.4f, 0.41f);
	}

	[Fact]
	public void Gnart_RunsToTheTargetWalksAndIsPutInPlace()
	{
		GnartController g = Gnart(0f);
		Animation a = g.characterAnimation;
		// Running at 2 units/s, Gnart covers 2 units of the first leg in a second while playing
		// the running clip and footstep audio.
		g.MoveToPercentage(0.5f);
		Seconds(1f);
		Near(V(2, 0, 0), g.transform.position);
		Assert.True(a.IsPlaying("running"));
		Assert.True(g.audio.isPlaying);
		Seconds(5f);
		// Arrived at 0.5, 10 units in, he switches to the idle clip.
		Assert.InRange(g.GetPercentage(), 0.5f, 0.51f);
		Assert.True(a.IsPlaying("idleAnimation"));
		// Walking is 1 unit/s, so a second backward costs 0.05 of the path.
		g.Walk();
		g.MoveBackward();
		Seconds(1f);
		Assert.InRange(g.GetPercentage(), 0.45f, 0.46f);
		Assert.True(a.IsPlaying("walking"));
		g.MoveStop();
		// PutOnPosition jumps at once without any frames: 0.25 is 5 units, (5,0,0), and the camera
		// moves to its matching point (5,3,-10).
		g.PutOnPosition(0.25f);
		Near(V(5, 0, 0), g.transform.position);
		Near(V(5, 3, -10), Camera.main.transform.position);
		// AnimateMoveTo covers the 4 units to (5,0,4) halfway in 1 s and leaves him facing +z.
		g.AnimateMoveTo(V(5, 0, 4));
		Seconds(1f);
		Near(V(5, 0, 2), g.transform.position);
		Seconds(1.1f);
		Near(V(5, 0, 4), g.transform.position);
		Near(V(0, 0, 1), g.transform.forward);
		g.LookUp();
		Assert.True(a.IsPlaying("lookUp"));
		g.LookDown();
		Assert.True(a.IsPlaying("lookDown"));
	}

	[Fact]
	public void Gnart_StepsWithTheVolumesSoundAndStopsBeforeAnObstacle()
	{
		GnartController g = Gnart(0f);
		GameObject volume = Make("Gravel");
		volume.tag = "FootstepVolume";
		// The volume's box spans x 0–2; running at 2 units/s Gnart is inside at 0.5 s and out
		// again by 1.7 s, when the default step clip is back.
		volume.transform.position = V(1, 0, 0);
		volume.AddComponent<FootStepVolume>().footStepSound = AudioClip.Create("gravel", 0.1f);
		volume.GetComponent<BoxCollider>().isTrigger = true;
		volume.GetComponent<BoxCollider>().size = V(2, 2, 2);
		Place(volume);
		GameObject wall = Place(Make("Wall"));
		wall.AddComponent<BoxCollider>();
		// The wall's unit box starts at x 4.5 and is on layer 8, the one in Gnart's mask; he must
		// stop short of it at x 3.7–3.95 with footsteps silent.
		wall.transform.position = V(5, 1, 0);
		wall.layer = 8;
		g.MoveForward();
		Seconds(0.5f);
		Assert.Equal("gravel", g.audio.clip.name);
		Seconds(1.2f);
		Assert.Equal("step", g.audio.clip.name);
		Seconds(1f);
		Assert.InRange(g.transform.position.x, 3.7f, 3.95f);
		Assert.False(g.audio.isPlaying);
		Stays(g, 0.5f);
	}

	[Fact]
	public void Gnart_IdleOverlaysPlayUnlessHeTalks()
	{
		// A fixed seed makes the random idle overlays repeat identically on every run.
		Random.seed = 3;
		GnartController g = Gnart(0f);
		Seconds(2f);
		g.Talk();
		// While talking, neither lookAround nor achingTooth may play within 10 s; after
		// StopTalking one must within 10 s and a blink within 6 s.
		Assert.False(Overlaid(g, 10f, "lookAround", "achingTooth"));
		g.StopTalking();
		Assert.True(Overlaid(g, 10f, "lookAround", "achingTooth"));
		Assert.True(Overlaid(g, 6f, "blinking"));
	}

	static bool Overlaid(GnartController g, float seconds, params string[] clips)
	{
		bool seen = false;
		// Steps one frame at a time and ORs in whether any listed clip is playing, so one frame of
		// a clip is enough.
		for(float t = 0f; t < seconds; t += Frame)
		{
			Frames(1);
			seen |= System.Array.Exists(clips, g.characterAnimation.IsPlaying);
		}
		return seen;
	}

	[Fact]
	public void CameraPath_FollowsGnartWithThePathsRotations()
	{
		GnartController g = Gnart(0.5f);
		Transform cam = Camera.main.transform;
		CameraPathController c = cam.GetComponent<CameraPathController>();
		// At Gnart's 0.5 the camera sits at the path midpoint with yaw 20, halfway between the
		// node rotations 0 and 40.
		Near(V(10, 3, -10), cam.position);
		Near(V(10, 20, 0), cam.eulerAngles);
		// Disabled, the camera stays put while Gnart runs; Toggle re-enables it and one frame
		// brings it to x = 20 × his percentage.
		c.Disable();
		g.MoveForward();
		Seconds(1f);
		Near(V(10, 3, -10), cam.position);
		c.Toggle();
		Frames(1);
		Assert.Equal(20f * g.GetPercentage(), cam.position.x, 3);
		g.MoveStop();
		c.Disable();
		// PutOnPosition moves the disabled camera on its own path: 0.75 gives x 15 and yaw 30;
		// Activate then returns it to Gnart within one frame.
		c.PutOnPosition(0.75f);
		Frames(1);
		Near(V(15, 3, -10), cam.position);
		Near(V(10, 30, 0), cam.eulerAngles);
		c.Activate();
		Frames(1);
		Assert.Equal(20f * g.GetPercentage(), cam.position.x, 3);
	}

	[Fact]
	public void StopPlayer_GnartStopsInATrigger()
	{
		GnartController g = Gnart(0f);
		// Both boxes are 1 unit wide, so Gnart's front face meets the trigger's face at x 2.5 when
		// he stands at x 2; stopPlayer halts him there, idling.
		GnartTrigger t = Trigger<GnartTrigger>(V(3, 0, 0));
		t.activationType = BaseTrigger.ActivationTypes.TAG;
		t.triggerTag = "Player";
		t.stopPlayer = true;
		t.GetComponent<BoxCollider>().isTrigger = true;
		Place(t.gameObject);
		g.MoveForward();
		Seconds(2f);
		Assert.InRange(g.transform.position.x, 1.9f, 2.2f);
		Assert.True(g.characterAnimation.IsPlaying("idleAnimation"));
	}

	[Fact]
	public void GnartTrigger_WalkRunLookUpLookDown()
	{
		GnartController g = Gnart(0f);
		string[] clips = { "walking", "running", "lookUp", "lookDown" };
		for(int i = 0; i < clips.Length; i++)
		{
			// Each trigger sits at y -10, out of contact, and is fired by Tap; action i + 1 is
			// expected to start clips[i].
			GnartTrigger t = Trigger<GnartTrigger>(V(0, -10, 0));
			t.action = (GnartTrigger.Actions)(i + 1);
			Place(t.gameObject);
			Frames(1);
			t.Tap();
			Assert.True(g.characterAnimation.IsPlaying(clips[i]));
			// After the walk action a second of movement covers 1 unit, 0.05 of the path, the
			// walking speed.
			if(i == 0)
			{
				g.MoveForward();
				Seconds(1f);
				g.MoveStop();
				Assert.InRange(g.GetPercentage(), 0.049f, 0.051f);
			}
		}
	}

	[Fact]
	public void LightTrigger_TweensIntensityAndColourThenRearms()
	{
		Light light = Place(Make("Lamp")).AddComponent<Light>();
		LightTrigger t = Trigger<LightTrigger>(V(0, 0, 0));
		t.lightToAnimate = light;
		// Over 1 s the intensity and the green channel both reach 0, halfway at 0.5 s; the trigger
		// reports disabled while tweening and re-arms once done.
		t.time = 1f;
		t.animateIntensity = true;
		t.animateColor = true;
		t.toColor = Color.red;
		Place(t.gameObject);
		Frames(1);
		t.Tap();
		Seconds(0.5f);
		Assert.Equal(0.5f, light.intensity, 1);
		Assert.Equal(0.5f, light.color.g, 1);
		Assert.True(t.IsDisabled());
		Seconds(0.6f);
		Assert.Equal(0f, light.intensity);
		Assert.Equal(0f, light.color.g);
		Assert.False(t.IsDisabled());
	}

	[Fact]
	public void MiniCutScene_PausesInputAndStopsGnart()
	{
		GnartController g = Gnart(0f);
		MiniCutSceneTrigger t = Trigger<MiniCutSceneTrigger>(V(0, -10, 0));
		Place(t.gameObject);
		Hold(1000f);
		Seconds(1f);
		Assert.True(g.GetPercentage() > 0.05f);
		// Tapping stops Gnart for a whole second even though the forward strip is still held.
		t.Tap();
		Stays(g, 1f);
	}

	/// <summary>A PathTrigger that moves target at speed 2; its end trigger dims target's light.</summary>
	static PathTrigger PathTrig(GameObject target, PathTrigger.PauseType onComplete, params string[] paths)
	{
		LightTrigger end = Trigger<LightTrigger>(V(0, -10, 0));
		// OTHER activation means this trigger fires only when another trigger calls it; its 0.1 s
		// tween takes the target's light to intensity 0.
		end.activationType = BaseTrigger.ActivationTypes.OTHER;
		end.lightToAnimate = target.AddComponent<Light>();
		end.animateIntensity = true;
		end.time = 0.1f;
		PathTrigger t = Trigger<PathTrigger>(V(0, -10, 0));
		t.pathsToTravel = paths;
		t.speedOnPath = 2f;
		t.onComplete = onComplete;
		t.targetObject = target;
		t.triggerAtEndOfPath = new BaseTrigger[] { end };
		Place(end.gameObject);
		return t;
	}

	[Fact]
	public void PathTrigger_TravelsItsPathsAndFiresItsTriggers()
	{
		// P1 and P2 are 4 units each, 2 s apiece at speed 2; NEXTPATH carries the cart on from P1
		// into P2.
		Path("P1", V(0, 0, 0), V(4, 0, 0));
		Path("P2", V(4, 0, 0), V(4, 0, 4));
		GameObject cart = Place(Make("Cart"));
		PathTrigger t = PathTrig(cart, PathTrigger.PauseType.NEXTPATH, "P1", "P2");
		t.orientToPath = true;
		Place(t.gameObject);
		Frames(1);
		t.Tap();
		Seconds(1f);
		Near(V(2, 0, 0), cart.transform.position);
		Near(V(1, 0, 0), cart.transform.forward);
		Assert.True(t.IsDisabled());
		// At 3 s the cart is halfway along P2 and the end trigger has dimmed the light; by 4.2 s
		// it has finished, facing +z, and the trigger is armed again.
		Seconds(2f);
		Assert.Equal(0f, cart.GetComponent<Light>().intensity);
		Near(V(4, 0, 2), cart.transform.position);
		Seconds(1.2f);
		Near(V(4, 0, 4), cart.transform.position);
		Near(V(0, 0, 1), cart.transform.forward);
		Assert.False(t.IsDisabled());
	}

	[Fact]
	public void PathTrigger_PausesALoopingPathAfterEachCycleUntilTapped()
	{
		Path("Lift", V(0, 0, 0), V(0, 4, 0));
		GameObject platform = Place(Make("Platform"));
		GameObject fan = Place(Make("Fan"));
		// Both triggers loop the 4-unit lift, 2 s per cycle; PAUSE holds the platform at the top
		// after a cycle until the next tap.
		PathTrigger lever = PathTrig(platform, PathTrigger.PauseType.PAUSE, "Lift");
		PathTrigger spin = PathTrig(fan, PathTrigger.PauseType.CONTINUE, "Lift");
		lever.loopType = spin.loopType = iTween.LoopType.loop;
		Place(lever.gameObject);
		Place(spin.gameObject);
		Frames(1);
		lever.Tap();
		spin.Tap();
		Seconds(2.1f);
		Assert.Equal(0f, platform.GetComponent<Light>().intensity);
		Seconds(1f);
		// At 3.1 s the platform still waits at the top; the tap starts a new cycle from the
		// bottom, so 1 s later it is near y 2.
		Near(V(0, 4, 0), platform.transform.position);
		lever.Tap();
		spin.Tap();
		Seconds(1f);
		Assert.InRange(platform.transform.position.y, 1.8f, 2.2f);
		Seconds(0.9f);
		spin.Tap();
		Seconds(0.5f);
		Assert.InRange(fan.transform.position.y, 2.8f, 3.2f);
	}

	static GameObject At(string name, Vector3 at)
	{
		GameObject go = Place(Make(name));
		go.transform.position = at;
		return go;
	}

	[Fact]
	public void Milly_WandersThenGoesToStartAndWaitsAfterTalking()
	{
		Path("MillyPath", V(0, 0, 0), V(4, 0, 0));
		GameObject go = Make("Milly");
		MillyValley m = go.AddComponent<MillyValley>();
		Animation a = Clips(m, "walkAnimation", "idleAnimation", "talkAnimation", "wave");
		m.animationsToRandomize = new[] { a["wave"].clip };
		m.pathName = "MillyPath";
		m.millySpeed = 2f;
		// Equal bounds fix the walk time at 2.5 s: at speed 2 she crosses the 4-unit path in 2 s,
		// waves at its end by 2.5 s, and a second later walks back.
		m.lowerRandomWalkTime = m.upperRandomWalkTime = 2.5f;
		m.chanceOfAnotherAnimation = -1f;
		m.waitTime = 1f;
		m.lookToPoint = At("Point", V(0, 0, -5));
		m.textToTrigger = Trigger<TextboxTrigger>(V(0, -10, 0));
		Place(go);
		Seconds(1f);
		Near(V(2, 0, 0), go.transform.position);
		Assert.True(a.IsPlaying("walkAnimation"));
		Seconds(1.5f);
		Near(V(4, 0, 0), go.transform.position);
		Assert.True(a.IsPlaying("wave"));
		Seconds(1f);
		Assert.True(a.IsPlaying("walkAnimation") && go.transform.position.x < 3.5f);
		// GoToStart returns her to the path start facing lookToPoint, (0,0,-1), idling; after
		// TalkingFinished she walks again, past x 0.5 within 1.5 s and past 2.5 a second later.
		go.SendMessage("GoToStart");
		Seconds(3.2f);
		Near(V(0, 0, 0), go.transform.position);
		Near(V(0, 0, -1), go.transform.forward);
		Assert.True(a.IsPlaying("idleAnimation"));
		go.SendMessage("TalkingFinished");
		Seconds(1.5f);
		Assert.True(a.IsPlaying("walkAnimation") && go.transform.position.x > 0.5f);
		Seconds(1f);
		Assert.True(a.IsPlaying("walkAnimation") && go.transform.position.x > 2.5f);
	}

	[Fact]
	public void MrLump_WalksToANodeAndPlaysARandomClip()
	{
		GameObject go = Make("MrLump");
		MrLump m = go.AddComponent<MrLump>();
		Animation a = Clips(m, "walkAnimation", "wave");
		m.animationsToRandomize = new[] { a["wave"].clip };
		m.nodes = new[] { At("A", V(0, 0, 0)), At("B", V(4, 0, 0)) };
		m.speed = 2f;
		m.lowerRandomWalkTime = m.upperRandomWalkTime = 100f;
		m.chanceOfAnotherAnimation = -1f;
		Place(go);
		// At speed 2 he is midway to node B after 1 s and there, facing +x and waving, by 2.5 s;
		// by 4 s he walks back toward A.
		Seconds(1f);
		Near(V(2, 0, 0), go.transform.position);
		Assert.True(a.IsPlaying("walkAnimation"));
		Seconds(1.5f);
		Near(V(4, 0, 0), go.transform.position);
		Near(V(1, 0, 0), go.transform.forward);
		Assert.True(a.IsPlaying("wave"));
		Seconds(1.5f);
		Assert.True(a.IsPlaying("walkAnimation") && go.transform.position.x < 3.5f);
	}

	[Fact]
	public void OldPigMan_WalksTalksOpensTheGateAndMovesGnart()
	{
		GnartController g = Gnart(0f);
		// A 16-unit square loop starting and ending at (0,0,5); at speed 2 the pig is 2 units
		// along its first edge after 1 s.
		Path("PigPath", V(0, 0, 5), V(4, 0, 5), V(4, 0, 9), V(0, 0, 9), V(0, 0, 5));
		GameObject go = Make("PigMan");
		go.transform.position = V(0, 0, 5);
		OldPigManDock pig = go.AddComponent<OldPigManDock>();
		Animation a = Clips(pig, "idle", "toothpick", "walking", "talking", "greeting", "looking");
		pig.pathName = "PigPath";
		pig.pigSpeed = 2f;
		pig.gnart = g;
		pig.openGatePosition = At("Gate", V(2, 0, 1));
		pig.lookToPosition = At("Screen", V(10, 0, 1));
		pig.gnartMove = At("GnartMove", V(-2, 0, 0));
		Place(go);
		Seconds(1f);
		Near(V(2, 0, 5), go.transform.position);
		Near(V(1, 0, 0), go.transform.forward);
		// StartTalking turns him toward Gnart at the origin, direction (-2,0,-5) from (2,0,5),
		// then greets and idles while talking.
		go.SendMessage("StartTalking");
		Seconds(1.6f);
		Near(V(-2, 0, -5).normalized, go.transform.forward);
		Assert.True(a.IsPlaying("greeting"));
		Seconds(1f);
		Assert.True(a.IsPlaying("idle") && a.IsPlaying("talking"));
		// MoveGnart during the talk sends Gnart to (-2,0,0); OpenGate takes the pig 4 units to the
		// gate in about 2 s, after which he turns toward the screen point along +x.
		pig.MoveGnart();
		go.SendMessage("FinishedTalking");
		Assert.False(a.IsPlaying("talking"));
		pig.OpenGate();
		Seconds(2.1f);
		Near(V(2, 0, 1), go.transform.position);
		Near(V(-2, 0, 0), g.transform.position);
		Seconds(1.6f);
		Near(V(1, 0, 0), go.transform.forward);
		Assert.True(a.IsPlaying("idle"));
		// A second MoveGnart leaves Gnart where he already stands.
		pig.MoveGnart();
		Seconds(1.1f);
		Near(V(-2, 0, 0), g.transform.position);
	}

	[Fact]
	public void Flagger_PausesAndResumesHisTween()
	{
		Path("FlagPath", V(0, 0, 0), V(4, 0, 0));
		GameObject go = Make("Flagger");
		FlaggerCave f = go.AddComponent<FlaggerCave>();
		Clips(f, "smile", "blink", "talk", "flying", "look");
		Place(go);
		PathTrigger t = Trigger<PathTrigger>(V(0, -10, 0));
		t.pathsToTravel = new[] { "FlagPath" };
		// timeOnPath sets the duration, 2 s for 4 units: paused at 1 s he stays at x 2 for a
		// second, then the remaining second finishes the path.
		t.timeOnPath = 2f;
		t.targetObject = go;
		Place(t.gameObject);
		Frames(1);
		t.Tap();
		Seconds(1f);
		f.FlaggerPause();
		Seconds(1f);
		Near(V(2, 0, 0), go.transform.position);
		f.FlaggerResume();
		Seconds(1.1f);
		Near(V(4, 0, 0), go.transform.position);
	}

	[Fact]
	public void CameraEditor_PutsCameraAndTargetOnTheirPaths()
	{
		Paths();
		GameObject target = At("Target", V(0, 0, 0));
		GameObject cam = Make("Camera");
		CameraEditorController c = cam.AddComponent<CameraEditorController>();
		c.target = target;
		c.attachToPath = true;
		// At 0.5 the camera takes the CameraPath midpoint and the target the GnartPath midpoint,
		// (6,0,4), so the camera faces along (6,0,4) − (10,3,-10) = (-4,-3,14).
		c.percentage = 0.5f;
		Place(cam);
		Frames(2);
		Near(V(10, 3, -10), cam.transform.position);
		Near(V(6, 0, 4), target.transform.position);
		Near(V(-4, -3, 14).normalized, cam.transform.forward);
	}

	[Fact]
	public void CartTrack_AddMeshChainsASegmentWithItsMeshesAndPlanks()
	{
		Path("hey", V(0, 0, 0), V(5, -1, 0), V(10, 0, 0));
		GameObject track = Make("Track");
		cartGameMeshHandler h = track.AddComponent<cartGameMeshHandler>();
		GameObject ground = Make("Ground");
		ground.transform.parent = track.transform;
		cartGameMeshGenerator first = ground.AddComponent<cartGameMeshGenerator>();
		first.railPlank1 = h.railPlank1 = Engine.Prefab("Plank1");
		first.railPlank2 = h.railPlank2 = Engine.Prefab("Plank2");
		first.railPillarBase = h.railPillarBase = Engine.Prefab("Base");
		first.railPillarSupport = h.railPillarSupport = Engine.Prefab("Support");
		first.GenerateMesh();
		Place(ground);
		Place(track);
		Frames(1);
		// AddMesh chains a second segment as the first one's nextSibling; its mesh runs from x 10
		// to 20 in 22 vertices with every normal facing -z.
		h.AddMesh();
		cartGameMeshGenerator second = first.nextSibling.GetComponent<cartGameMeshGenerator>();
		Vector3[] v = second.GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal(22, v.Length);
		// Vertex 0 lies at the segment start, x 10, and vertex 1 two units below it.
		Near(V(10, 0, 0), v[0]);
		Near(V(10, -2, 0), v[1]);
		Near(V(11, -0.2f, 0), v[2]);
		Near(V(20, 0, 0), v[20]);
		Assert.All(second.GetComponent<MeshFilter>().mesh.normals, n => Near(V(0, 0, -1), n));
		// The segment also gets 6 planks under plankGroup, a left rail at z -2 and a collision
		// mesh whose first vertex lies at z 3.
		Assert.Equal(6, second.transform.Find("plankGroup").childCount);
		Assert.Equal(-2f, second.transform.Find("Left Track").position.z);
		Assert.Equal(3f, second.transform.Find("collision").GetComponent<MeshCollider>().sharedMesh.vertices[0].z);
		// A handler with no segment yet: AddMesh is called before and again after its object is
		// placed, and afterwards its first child segment must have a successor.
		cartGameMeshHandler fresh = Make("Fresh").AddComponent<cartGameMeshHandler>();
		fresh.railPlank1 = h.railPlank1;
		fresh.railPlank2 = h.railPlank2;
		fresh.AddMesh();
		Place(fresh.gameObject);
		Frames(1);
		fresh.AddMesh();
		Assert.NotNull(fresh.transform.GetChild(0).GetComponent<cartGameMeshGenerator>().nextSibling);
	}
}
