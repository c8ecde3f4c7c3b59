// The start: does the engine player's part for one level. It builds the level's objects in code as
// the scene would, steps frames of 1/30 s and turns typed commands into input, printing after each
// what a player would see.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Main resets the engine, installs Build as the level loader and loads the first level. It then
/// reads one command per line until input ends or the game asks to quit. Command turns each line
/// into input held for a number of 1/30 s frames, then adds a release frame, and reports whether
/// the line matched a known form. The reply is either the Status line or the usage text. Build
/// creates every object inactive, sets the fields its scripts read, then activates it. Pixel
/// projects a named object through the main camera so the hint can give tap coordinates.
/// </summary>
public static class Program
{
	const float Frame = 1f / 30f;
	/// <summary>
	/// InputManager gets each of these layers as a one-bit mask, e.g. TriggerLayer 9 gives 1
	/// &lt;&lt; 9 = 512.
	/// </summary>
	const int GuiLayer = 8;
	const int TriggerLayer = 9;
	const int BlockerLayer = 10;
	const int WaypointLayer = 11;
	const string Usage = "commands: tap X Y | hold X Y SECONDS | axis VALUE SECONDS | key escape | key menu | wait SECONDS";

	public static void Main(string[] args)
	{
		// Only what a player sees goes to standard output; the game's own log goes to standard error.
		System.IO.TextWriter screen = Console.Out;
		Console.SetOut(Console.Error);
		// Reset also clears LevelLoader and ResourcesFolder, so it must run before both are set.
		Engine.Reset();
		// The assets hold the text table and the dialog but no voice clips, so the voice is silent.
		Engine.ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Assets");
		Engine.LevelLoader = Build;
		Application.LoadLevel("Valley intro");
		// One frame runs before the hint, which looks up the main camera, the sign and the plumpet
		// by name; each must exist by then.
		Engine.Step(Frame);
		screen.WriteLine("Tap the sign at " + Pixel("Sign") + " and the plumpet at " + Pixel("Plumpet")
			+ "; hold x < 200 or x > 824 (or axis -1/1) to walk; the door is at the path's far end.");
		string line;
		// quitRequested is checked before each read, so a quit ends the loop without waiting for
		// another line.
		while(!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines print nothing, not even the usage text.
			if(words.Length > 0)
			{
				screen.WriteLine(Command(words) ? Status() : Usage);
			}
		}
	}

	static bool Command(string[] w)
	{
		// The key is held for one frame and released for one more, so the game sees one frame with
		// it down and one with it up.
		if(w.Length == 2 && w[0] == "key" && (w[1] == "escape" || w[1] == "menu"))
		{
			KeyCode key = w[1] == "escape" ? KeyCode.Escape : KeyCode.Menu;
			Input.SetKey(key, true);
			Engine.Step(Frame);
			Input.SetKey(key, false);
			Engine.Step(Frame);
			return true;
		}
		// Every word after the first must parse as an invariant-culture float ("0.5", not "0,5"),
		// or the line is rejected. A lone word gives an empty array and matches no form below.
		float[] n = new float[w.Length - 1];
		for(int i = 1; i < w.Length; i++)
		{
			if(!float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]))
			{
				return false;
			}
		}
		// The word count picks the form: tap X Y, hold X Y S, axis V S, wait S. Any other count,
		// e.g. "tap 10", returns false and prints the usage.
		if(w[0] == "tap" && n.Length == 2)
		{
			Press(n[0], n[1], Frame);
		}
		else if(w[0] == "hold" && n.Length == 3)
		{
			Press(n[0], n[1], n[2]);
		}
		else if(w[0] == "axis" && n.Length == 2)
		{
			// The axis is held for n[1] seconds, then set to zero for one more frame so the stop
			// is seen. For example, axis 1 0.5 steps 15 frames at 1 and one at 0.
			Input.SetAxis("Horizontal", n[0]);
			Engine.Run(n[1], Frame);
			Input.SetAxis("Horizontal", 0f);
			Engine.Step(Frame);
		}
		else if(w[0] == "wait" && n.Length == 1)
		{
			// wait 0, or a negative time, steps no frame and only prints the status.
			Engine.Run(n[0], Frame);
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Run steps while elapsed time is below seconds minus 1e-5. A tap (seconds = Frame) therefore
	/// gives exactly one frame with button 0 down, and hold X Y 0.5 gives 15. The release frame
	/// after lets the game see the button go up; the mouse position stays where it was set.
	/// </summary>
	static void Press(float x, float y, float seconds)
	{
		Input.SetMousePosition(new Vector3(x, y, 0f));
		Input.SetMouseButton(0, true);
		Engine.Run(seconds, Frame);
		Input.SetMouseButton(0, false);
		Engine.Step(Frame);
	}

	/// <summary>Gnart's place on his path, the open dialog, the counters' labels, pause and level.</summary>
	static string Status()
	{
		GnartController gnart = GameManager.Instance.GetObject<GnartController>();
		InventoryManager inventory = GameManager.Instance.GetObject<InventoryManager>();
		SceneManager scene = GameManager.Instance.GetObject<SceneManager>();
		TextBox box = UnityEngine.Object.FindObjectOfType(typeof(TextBox)) as TextBox;
		string dialog = "-";
		// The dialog prints as "-" when no TextBox is in the level or its panel's lastMode is
		// TO_LAST_MESSAGE.
		if(box != null && box.GetComponent<UIPanel>().lastMode != UIPanelBase.SHOW_MODE.TO_LAST_MESSAGE)
		{
			dialog = box.iconName.Text + ": \"" + box.mainText.Text + "\"";
		}
		// A percentage of 0.257 prints as 25.7%, with a point whatever the machine's locale. A
		// missing GnartController or InventoryManager prints "-", and a missing SceneManager reads
		// as playing.
		return "Gnart " + (gnart != null ? (gnart.GetPercentage() * 100f).ToString("0.0", CultureInfo.InvariantCulture) + "%" : "-")
			+ " | dialog " + dialog
			+ " | plumpets " + (inventory != null ? inventory.plumpetCounter.counterText.Text + ", creepers " + inventory.creeperCounter.counterText.Text
				+ ", specials " + inventory.specialCounter.counterText.Text : "-")
			+ " | " + (scene != null && scene.GamePaused ? "paused" : "playing")
			+ " | level " + Application.loadedLevelName;
	}

	/// <summary>The pixel (origin bottom-left) where the main camera shows the named object.</summary>
	static string Pixel(string name)
	{
		Camera cam = Camera.main;
		// The object's position in the camera's own axes, where z is its depth in front of the
		// camera.
		Vector3 p = cam.transform.InverseTransformPoint(GameObject.Find(name).transform.position);
		// This is half the visible height at that depth, the inverse of the perspective case in
		// Camera.PixelToWorld. For example, depth 10 and fieldOfView 60 give half ≈ 5.77, so p.x =
		// 1 with aspect 4/3 lands at 0.5 + 0.5 × 1 / 7.70 ≈ 0.565 of Screen.width.
		float half = p.z * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		return Mathf.RoundToInt(Screen.width * (0.5f + 0.5f * p.x / (half * cam.aspect))) + " " + Mathf.RoundToInt(Screen.height * (0.5f + 0.5f * p.y / half));
	}

	/// <summary>The engine's loader: the preloader for "PreLoader", the level for any other name.</summary>
	static void Build(string name)
	{
		// The preloader gets only Preloader and LoadScreenModel, whose loadPrefabs are the 11
		// prefabs LoadModel0 to LoadModel10.
		if(name == "PreLoader")
		{
			GameObject loader = Make("Preloader");
			loader.AddComponent<Preloader>();
			GameObject[] models = new GameObject[11];
			for(int i = 0; i < models.Length; i++)
			{
				models[i] = Engine.Prefab("LoadModel" + i);
			}
			loader.AddComponent<LoadScreenModel>().loadPrefabs = models;
			Place(loader);
			return;
		}

		// Both paths run 20 units along x. The camera path sits 3 up and 10 back, and gets one 10°
		// pitch rotation for each of its two nodes.
		Path("GnartPath", new Vector3(0f, 0f, 0f), new Vector3(20f, 0f, 0f));
		iTweenPath cameraPath = Path("CameraPath", new Vector3(0f, 3f, -10f), new Vector3(20f, 3f, -10f));
		cameraPath.rotations.Add(new Vector3(10f, 0f, 0f));
		cameraPath.rotations.Add(new Vector3(10f, 0f, 0f));

		GameObject g = Make("Gnart");
		// The door below activates on the tag Player, so this tag is what lets Gnart set it off.
		g.tag = "Player";
		BoxCollider body = g.AddComponent<BoxCollider>();
		// The body box spans y from 0 to 1 above the object's origin.
		body.center = new Vector3(0f, 0.5f, 0f);
		body.size = new Vector3(0.6f, 1f, 0.6f);
		g.AddComponent<AudioSource>();
		Animation anim = g.AddComponent<Animation>();
		GnartController gnart = g.AddComponent<GnartController>();
		gnart.characterAnimation = anim;
		// Clip adds each clip to the Animation and sets it to loop. The talk clip is not a
		// GnartController field; it goes to the textbox controller below.
		gnart.idleAnimation = Clip(anim, "idle", 2f);
		gnart.walking = Clip(anim, "walk", 1f);
		gnart.running = Clip(anim, "run", 0.6f);
		gnart.lookAround = Clip(anim, "lookAround", 2f);
		gnart.confusedLook = Clip(anim, "confusedLook", 1.5f);
		gnart.achingTooth = Clip(anim, "achingTooth", 2f);
		gnart.blinking = Clip(anim, "blink", 0.2f);
		gnart.lookUp = Clip(anim, "lookUp", 1f);
		gnart.lookDown = Clip(anim, "lookDown", 1f);
		AnimationClip talk = Clip(anim, "talk", 0.5f);
		gnart.walkingSpeed = 0.025f;
		gnart.runSpeed = 0.05f;
		gnart.footstepWalkSpeed = 0.5f;
		gnart.footstepRunSpeed = 0.3f;

		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFade>();
		cam.AddComponent<CameraPathController>().m_GnartController = gnart;
		Place(cam);
		Place(g);

		GameObject guiCamObject = Make("GUI Camera");
		guiCamObject.layer = GuiLayer;
		Camera guiCam = guiCamObject.AddComponent<Camera>();
		guiCam.orthographic = true;
		// Orthographic: PixelToWorld uses orthographicSize as half the view height, so the top
		// edge of the screen lies 384 world units above the camera.
		guiCam.orthographicSize = 384f;
		Place(guiCamObject);

		GameObject inv = Make("Inventory");
		// Child copies its parent's layer, so the three counters made below also sit on GuiLayer.
		inv.layer = GuiLayer;
		inv.AddComponent<UIPanel>();
		InventoryManager inventory = inv.AddComponent<InventoryManager>();
		inventory.plumpetCounter = Counter(inv, "Plumpets");
		inventory.creeperCounter = Counter(inv, "Creepers");
		inventory.specialCounter = Counter(inv, "Specials");
		Place(inv);

		GameObject settings = Make("Settings");
		settings.AddComponent<UIPanel>();
		SettingsController toggles = settings.AddComponent<SettingsController>();
		toggles.soundCheckbox = Child(settings, "Sound").AddComponent<UIStateToggleBtn>();
		toggles.voiceCheckbox = Child(settings, "Voice").AddComponent<UIStateToggleBtn>();
		Place(settings);

		GameObject guiObject = Make("GUI");
		GUIManager gui = guiObject.AddComponent<GUIManager>();
		gui.settings = settings;
		gui.ivnManager = inventory;
		gui.sceneSelector = Child(guiObject, "Scene Selector").AddComponent<UIPanel>();
		gui.howToPlayPanel = Child(guiObject, "How To Play").AddComponent<UIPanel>();
		gui.howToPlayElements = Child(guiObject, "How To Play Elements").AddComponent<UIPanel>();
		gui.howToPlayPanels = new UIPanel[] { Child(guiObject, "Page 1").AddComponent<UIPanel>(), Child(guiObject, "Page 2").AddComponent<UIPanel>() };
		// Each button is named after a GUIManager method and invokes that method by name on gui.
		gui.left = Button(guiObject, gui, "Left");
		gui.right = Button(guiObject, gui, "Right");
		gui.optionsBtn = Button(guiObject, gui, "ToggleSettings");
		Place(guiObject);

		GameObject sound = Make("Audio");
		AudioManager audio = sound.AddComponent<AudioManager>();
		audio.music = Child(sound, "Music").AddComponent<AudioSource>();
		audio.ambient = Child(sound, "Ambient").AddComponent<AudioSource>();
		audio.cutScene = Child(sound, "Cutscene").AddComponent<AudioSource>();
		Place(sound);
		Place(Make("Voice")).AddComponent<VoiceManager>();

		GameObject managers = Make("Managers");
		managers.AddComponent<SceneManager>();
		InputManager input = managers.AddComponent<InputManager>();
		// The sign and the plumpet sit on TriggerLayer. The door stays on layer 0, outside all
		// three masks.
		input.triggerMask = 1 << TriggerLayer;
		input.blockMask = 1 << BlockerLayer;
		input.waypointMask = 1 << WaypointLayer;
		input.guiCam = guiCam;
		managers.AddComponent<CloseUpController>();
		CutsceneManager cutscenes = managers.AddComponent<CutsceneManager>();
		cutscenes.characters = g;
		cutscenes.mainCamera = cam.camera;
		Place(managers);

		// A prefab stays outside the level and gets no messages until copied, so this TextBox and
		// its UIPanel serve only as a template for the controller.
		GameObject boxPrefab = Engine.Prefab("TextBox");
		boxPrefab.AddComponent<UIPanel>();
		TextBox box = boxPrefab.AddComponent<TextBox>();
		box.frame = new Rect(0f, 0f, 600f, 160f);
		box.iconName = Child(boxPrefab, "Name").AddComponent<SpriteText>();
		box.mainText = Child(boxPrefab, "Text").AddComponent<SpriteText>();
		box.mainText.maxWidth = 440f;
		box.textIconPosition = Child(boxPrefab, "Icon");
		GameObject dialogs = Make("Textbox Controller");
		HogworldTextboxController textboxes = dialogs.AddComponent<HogworldTextboxController>();
		textboxes.textBoxPrefab = box;
		textboxes.guiCamera = guiCam;
		textboxes.mainText = Resources.Load("text", typeof(TextAsset)) as TextAsset;
		// speakerPrefabs follows this order: index i holds the icon prefab named speakers[i] + "
		// Icon".
		string[] speakers = { "Gnart", "Millie", "Bibi", "Janitor", "Goda", "Hedgehog", "Dentist", "Statue", "Flagger" };
		textboxes.speakerPrefabs = new PackedSprite[speakers.Length];
		for(int i = 0; i < speakers.Length; i++)
		{
			textboxes.speakerPrefabs[i] = Engine.Prefab(speakers[i] + " Icon").AddComponent<PackedSprite>();
		}
		// These two arrays run in parallel: entry 0 pairs Gnart with the talk clip.
		textboxes.charactersTalking = new GameObject[] { g };
		textboxes.talkAnimations = new AnimationClip[] { talk };
		Place(dialogs);

		TextboxTrigger sign = Trigger<TextboxTrigger>("Sign", new Vector3(2f, 1.5f, 2f), new Vector3(1.5f, 2f, 0.5f), TriggerLayer);
		sign.textAsset = Resources.Load("dialog", typeof(TextAsset)) as TextAsset;
		sign.textIndex = 1;
		Place(sign.gameObject);
		InventoryPickup plumpet = Trigger<InventoryPickup>("Plumpet", new Vector3(4f, 0.5f, 1f), new Vector3(1f, 1f, 1f), TriggerLayer);
		plumpet.inventoryType = InventoryManager.InventoryType.PLUMPET;
		plumpet.target = plumpet.gameObject;
		Place(plumpet.gameObject);
		// The door is outside the input masks and is set to activate by the tag Player. It sits
		// just short of the path's end at x = 20.
		SceneTrigger door = Trigger<SceneTrigger>("Door", new Vector3(19.5f, 1f, 0f), new Vector3(1f, 2f, 2f), 0);
		door.activationType = BaseTrigger.ActivationTypes.TAG;
		door.triggerTag = "Player";
		door.collider.isTrigger = true;
		door.sceneToLoad = GameManager.Scenes.Bathroom;
		Place(door.gameObject);
	}

	/// <summary>
	/// Objects start inactive so every field can be set before Awake, because Engine.Wake skips
	/// objects that are not live. Place then activates them.
	/// </summary>
	static GameObject Make(string name)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		return go;
	}

	static GameObject Place(GameObject go)
	{
		go.active = true;
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The path is named after its object and activated at once, before any object that uses it is
	/// built.
	/// </summary>
	static iTweenPath Path(string name, params Vector3[] nodes)
	{
		GameObject go = Make(name);
		iTweenPath path = go.AddComponent<iTweenPath>();
		path.pathName = name;
		path.nodes.AddRange(nodes);
		Place(go);
		return path;
	}

	static AnimationClip Clip(Animation anim, string name, float length)
	{
		AnimationClip clip = new AnimationClip(name, length);
		anim.AddClip(clip);
		// anim[name] finds the state that AddClip just created under the clip's name.
		anim[name].wrapMode = WrapMode.Loop;
		return clip;
	}

	static InventoryCounter Counter(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		InventoryCounter counter = go.AddComponent<InventoryCounter>();
		counter.mainPanel = go.AddComponent<UIPanel>();
		counter.counterText = go.AddComponent<SpriteText>();
		return counter;
	}

	static UIButton Button(GameObject parent, MonoBehaviour script, string method)
	{
		GameObject go = Child(parent, method);
		go.AddComponent<MeshRenderer>();
		UIButton button = go.AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return button;
	}

	/// <summary>An inactive trigger of kind T with its box (size around its position) on the layer.</summary>
	static T Trigger<T>(string name, Vector3 position, Vector3 size, int layer) where T : BaseTrigger
	{
		GameObject go = Make(name);
		go.layer = layer;
		go.transform.position = position;
		// go.collider must be a BoxCollider once T is added, or the cast on the next line throws.
		T trigger = go.AddComponent<T>();
		((BoxCollider)go.collider).size = size;
		return trigger;
	}
}
