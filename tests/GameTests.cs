/*
 * Game tests cover the GameManager singleton and the systems around it: saved settings, the
 * component registry, scene loading through the preloader, the CSV text and language tables, and
 * the activation rules of the trigger components. Engine.LevelLoader is replaced by a callback
 * that records the requested level names and builds the preloader scene. The language sheets are
 * written to a temporary folder that serves as the working directory during that test and is
 * deleted afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Level
{
	/// <summary>
	/// A header row followed by two rows that share key number 1, each with a text column and an
	/// audio column per language.
	/// </summary>
	const string Table = "KEYNAME,KEYNUMBER,EN,EN_AUDIO,NO,NO_AUDIO\nGnart,1,Hello,g001,Hei,n001\nMilly,1,Hi,m001,Hallo,n002\n";

	static List<IList<string>> Rows(string csv, bool skipHeader = false)
	{
		// Reads every row into a list. skipHeader drops the first row.
		return CSV.FromReader(new StringReader(csv), skipHeader).ToList();
	}

	[Fact]
	public void Settings_SurviveANewGameManager()
	{
		Assert.True(GameManager.Instance.SoundOn && GameManager.Instance.VoiceOn);
		GameManager.Instance.SoundOn = false;
		// Saving persists the changed flag, so a new GameManager reads SoundOn as false while
		// VoiceOn stays at its default of true.
		GameManager.Instance.SaveSettings();
		GameManager fresh = new GameManager();
		Assert.False(fresh.SoundOn);
		Assert.True(fresh.VoiceOn);
	}

	[Fact]
	public void Registry_GivesTheNewestOfThatExactType()
	{
		Assert.Null(GameManager.Instance.GetObject<SceneManager>());
		Place(Make("first")).AddComponent<SceneManager>();
		SceneManager second = Place(Make("second")).AddComponent<SceneManager>();
		// The most recently registered instance wins, and the generic and Type overloads agree.
		Assert.Same(second, GameManager.Instance.GetObject<SceneManager>());
		Assert.Same(second, GameManager.Instance.GetObject(typeof(SceneManager)));
		GameManager.Instance.LinkMe(Place(Make("player")).AddComponent<CutScenePlayer>());
		// Lookups match the exact registered type, so asking for CutScenesBase after linking a
		// CutScenePlayer returns null.
		Assert.Null(GameManager.Instance.GetObject(typeof(CutScenesBase)));
	}

	[Fact]
	public void LevelFlow_GoesThroughThePreloader()
	{
		GameObject[] models = new GameObject[11];
		for(int i = 0; i < models.Length; i++)
		{
			models[i] = Engine.Prefab("model" + i);
		}
		List<string> built = new List<string>();
		// Records every requested level. Only "PreLoader" gets a scene built: a preloader holding
		// the 11 model prefabs.
		Engine.LevelLoader = name =>
		{
			built.Add(name);
			if(name == "PreLoader")
			{
				GameObject go = Make("preloader");
				go.AddComponent<Preloader>();
				go.AddComponent<LoadScreenModel>().loadPrefabs = models;
				Place(go);
			}
		};
		GameManager.Instance.LoadScene(GameManager.Scenes.Well);
		Assert.Equal("PreLoader", Application.loadedLevelName);
		// Loading a scene goes to PreLoader first and stores the real target as SceneToLoad.
		Assert.Equal("Well", GameManager.Instance.SceneToLoad);
		Frames(1);
		Assert.NotNull(GameObject.Find("model2(Clone)"));
		Frames(1);
		// One frame instantiates the models, and the next loads Well and removes the preloader.
		Assert.Equal(new[] { "PreLoader", "Well" }, built);
		Assert.Null(GameObject.Find("preloader"));

		GameManager.Instance.LoadMenu();
		Frames(2);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Preloader_CustomSceneLoadsItsOwnTarget()
	{
		GameObject go = Make("preloader");
		Preloader preloader = go.AddComponent<Preloader>();
		preloader.customScene = true;
		preloader.sceneToLoad = GameManager.Scenes.Final_Alley;
		Place(go);
		Frames(2);
		// A custom preloader uses its own target. Final_Alley maps to the level name "FinalScene".
		Assert.Equal("FinalScene", Application.loadedLevelName);
	}

	[Fact]
	public void SceneTrigger_FadesThenLoads_AndSceneSelectorResetsInventory()
	{
		GameObject cam = new GameObject("camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraFade fade = cam.AddComponent<CameraFade>();
		// No fade-in and a start alpha of 0 leave the screen clear until the trigger starts its
		// fade.
		fade.fadeIntoScene = false;
		fade.startAlpha = 0f;
		SceneTrigger trigger = Place(Make("door")).AddComponent<SceneTrigger>();
		trigger.sceneToLoad = GameManager.Scenes.Pier;
		trigger.fadeDurration = 1f;
		Frames(1);
		trigger.Tap();
		Seconds(0.5f);
		Assert.InRange(GUI.LabelColor.a, 0.4f, 0.6f);
		// Halfway through the 1 s fade, alpha is near 0.5 and no level has loaded yet.
		Assert.Null(Application.loadedLevelName);
		Seconds(0.6f);
		Assert.Equal("PreLoader", Application.loadedLevelName);
		// After the fade, the load goes through PreLoader with Pier pending.
		Assert.Equal("Pier", GameManager.Instance.SceneToLoad);

		InventoryCounter[] counters = new InventoryCounter[3];
		for(int i = 0; i < 3; i++)
		{
			counters[i] = new GameObject("counter").AddComponent<InventoryCounter>();
			counters[i].counterText = counters[i].gameObject.AddComponent<SpriteText>();
		}
		PlayerPrefs.SetInt("creeper", 4);
		GameObject gui = Make("gui");
		InventoryManager inventory = gui.AddComponent<InventoryManager>();
		inventory.plumpetCounter = counters[0];
		inventory.creeperCounter = counters[1];
		inventory.specialCounter = counters[2];
		gui.AddComponent<GUIManager>();
		Place(gui);
		Time.timeScale = 0f;
		SceneSelector selector = new GameObject("map").AddComponent<SceneSelector>();
		selector.sceneToSelect = GameManager.Scenes.Swamp;
		selector.Load();
		Assert.Equal(1f, Time.timeScale);
		// Selecting a scene restores time scale 1 from 0 and resets the saved creeper count of 4
		// to 0.
		Assert.Equal(0, PlayerPrefs.GetInt("creeper"));
		Assert.Equal("Swampscene", GameManager.Instance.SceneToLoad);
	}

	[Fact]
	public void TextTable_GivesTheLanguageAndVoiceCells()
	{
		GameManager.Instance.language = "NO";
		GameManager.Instance.SetTextContent(new TextAsset(Table));
		GameManager.Instance.language = "EN";
		GameManager.Instance.SetTextContent(new TextAsset(Table.Replace("Hei", "changed")));
		// The second load, made with EN selected and a changed table, leaves the NO cell from the
		// first load in place. Lookups use the lower-case key name.
		Assert.Equal("Hei", GameManager.Instance.GetMainText("1", "gnart"));
		Assert.Equal("n002", GameManager.Instance.GetVoice("1", "milly"));
		// A key with a capital letter, or a number not in the table, gives an empty string.
		Assert.Equal("", GameManager.Instance.GetMainText("1", "Gnart"));
		Assert.Equal("", GameManager.Instance.GetMainText("2", "gnart"));
		GameManager unknown = new GameManager();
		unknown.language = "DE";
		unknown.SetTextContent(new TextAsset(Table));
		// For a language with no column, both text and voice return the row's key name.
		Assert.Equal("Milly", unknown.GetMainText("1", "milly"));
		Assert.Equal("Milly", unknown.GetVoice("1", "milly"));
	}

	[Fact]
	public void Csv_ReadsQuotedAndEmptyFieldsAcrossLineEnds()
	{
		List<IList<string>> rows = Rows("a,\"b,c\",'it''s'\r\n\r\nx,,\"say \"\"hi\"\"\"\ny,z,\n");
		// Double and single quotes are both recognised, a doubled quote escapes itself, CRLF and
		// LF both end rows, and a blank line yields no row.
		Assert.Equal(new[] { "a", "b,c", "it's" }, rows[0]);
		Assert.Equal(new[] { "x", "", "say \"hi\"" }, rows[1]);
		// A trailing comma yields a final empty field.
		Assert.Equal(new[] { "y", "z", "" }, rows[2]);
		Assert.Equal(3, rows.Count);
		Assert.Equal(new[] { new[] { "2", "" } }, Rows("h\n2,", true));
		using(MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes("1,23")))
		{
			Assert.Equal(new[] { "1", "23" }, CSV.FromStream(stream).Single());
		}
	}

	[Fact]
	public void LanguageSheets_GiveTheCurrentLanguagesColumn()
	{
		string folder = Directory.CreateTempSubdirectory("language").FullName;
		string sheets = Directory.CreateDirectory(Path.Combine(folder, "Assets/Resources/Language files")).FullName;
		File.WriteAllText(Path.Combine(sheets, "System.csv"), "KEY,EN,NO\nplay,Play,Spill\nquit,Quit,\n");
		File.WriteAllText(Path.Combine(sheets, "Dialog.csv"), "KEY,EN,NO\nhello,Hello,Hei\n");
		string before = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try
		{
			GameManager.Instance.language = "NO";
			Language.Init();
			Assert.Equal("Spill", Language.System("play"));
			// An empty cell gives "", while a key missing from the sheet gives null.
			Assert.Equal("", Language.System("quit"));
			Assert.Equal("Hei", Language.Dialog("hello"));
			Assert.Null(Language.System("missing"));
			GameManager.Instance.language = "EN";
			// Init must run again after changing the language for the other column to be read.
			Language.Init();
			Assert.Equal("Quit", Language.System("quit"));
			Assert.Equal("Hello", Language.Dialog("hello"));
		}
		finally
		{
			Directory.SetCurrentDirectory(before);
			Directory.Delete(folder, true);
		}
	}

	static GameObjectActivationTrigger Toggler(GameObject target)
	{
		// The toggle trigger is not placed yet, so callers can set more fields first.
		GameObject go = Make("toggler");
		GameObjectActivationTrigger trigger = go.AddComponent<GameObjectActivationTrigger>();
		trigger.targets = new[] { target };
		trigger.toggle = true;
		return trigger;
	}

	[Fact]
	public void BaseTrigger_DelayOneShotAndLists()
	{
		GameObject lampA = new GameObject("lampA");
		GameObject lampB = new GameObject("lampB");
		GameObjectActivationTrigger first = Toggler(lampA);
		first.delayTime = 1f;
		first.oneShot = true;
		GameObjectActivationTrigger other = Toggler(lampB);
		other.activationType = BaseTrigger.ActivationTypes.OTHER;
		other.activatedAtStart = false;
		first.activateOtherTriggers = new BaseTrigger[] { other };
		first.triggerOtherTriggers = new BaseTrigger[] { other };
		Place(first.gameObject);
		Place(other.gameObject);
		Frames(1);
		other.OutsideTrigger();
		// OutsideTrigger fires the OTHER-type trigger even though it starts deactivated, flipping
		// lampB on.
		Assert.True(lampB.active);

		first.Tap();
		Seconds(0.9f);
		Assert.True(lampA.active);
		Seconds(0.2f);
		// The 1 s delay keeps lampA unchanged at 0.9 s. By 1.1 s it has flipped off and triggered
		// other, which flips lampB off.
		Assert.False(lampA.active);
		Assert.False(lampB.active);
		Assert.True(first.IsDisabled());
		first.Tap();
		other.Tap();
		Seconds(2f);
		// The one-shot trigger is now disabled, and an OTHER trigger ignores taps, so neither lamp
		// changes.
		Assert.False(lampA.active || lampB.active);
	}

	[Fact]
	public void BaseTrigger_StartupFiresOnceAtStart()
	{
		GameObject lamp = new GameObject("lamp");
		GameObjectActivationTrigger trigger = Toggler(lamp);
		trigger.activationType = BaseTrigger.ActivationTypes.STARTUP;
		Place(trigger.gameObject);
		Frames(1);
		Assert.False(lamp.active);
		trigger.Tap();
		trigger.OutsideTrigger();
		// A STARTUP trigger fires once at start, flipping the lamp off, and ignores taps and
		// outside calls afterwards.
		Assert.False(lamp.active);
	}

	[Fact]
	public void BaseTrigger_TagEnterAndExit()
	{
		GameObject lamp = new GameObject("lamp");
		GameObjectActivationTrigger trigger = Toggler(lamp);
		trigger.activationType = BaseTrigger.ActivationTypes.TAG;
		trigger.triggerTag = "Player";
		trigger.onExit = true;
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		Place(trigger.gameObject);
		GameObject walker = new GameObject("walker");
		walker.AddComponent<BoxCollider>();
		walker.transform.position = new Vector3(5f, 0f, 0f);
		Frames(1);
		walker.transform.position = Vector3.zero;
		Frames(1);
		walker.transform.position = new Vector3(5f, 0f, 0f);
		Frames(1);
		// An untagged walker passing through changes nothing.
		Assert.True(lamp.active);
		walker.tag = "Player";
		walker.transform.position = Vector3.zero;
		Frames(1);
		// The Player-tagged walker flips the lamp on entering and, with onExit set, flips it back
		// on leaving.
		Assert.False(lamp.active);
		walker.transform.position = new Vector3(5f, 0f, 0f);
		Frames(1);
		Assert.True(lamp.active);
	}

	[Fact]
	public void ActivationTrigger_SetsOrTogglesTargets()
	{
		GameObject door = new GameObject("door");
		GameObject hinge = new GameObject("hinge");
		hinge.transform.parent = door.transform;
		OpenLink script = door.AddComponent<OpenLink>();
		GameObjectActivationTrigger trigger = Toggler(door);
		trigger.toggle = false;
		trigger.comTargets = new Behaviour[] { script };
		Place(trigger.gameObject);
		Frames(1);
		trigger.Tap();
		// With toggle off and setTo at its false default, only the door itself is set inactive,
		// and the listed behaviour is disabled.
		Assert.False(door.active);
		Assert.True(hinge.active);
		Assert.False(script.enabled);

		trigger.changeChildren = true;
		trigger.setTo = true;
		trigger.Tap();
		// With changeChildren set, the child follows the new state, while the behaviour stays
		// disabled.
		Assert.True(door.active && hinge.active);
		Assert.False(script.enabled);

		trigger.toggle = true;
		trigger.Tap();
		// Toggling flips the door and its child together, back to inactive.
		Assert.False(door.active || hinge.active);
	}

	[Fact]
	public void GUIPrefabTrigger_PlacesACopyBesideParent()
	{
		GameObject hud = new GameObject("hud");
		GameObject parent = new GameObject("anchor");
		parent.transform.parent = hud.transform;
		parent.transform.position = new Vector3(3f, 4f, 5f);
		GameObject prefab = Engine.Prefab("popup");
		GameObject go = Make("trigger");
		GUIPrefabTrigger trigger = go.AddComponent<GUIPrefabTrigger>();
		trigger.parent = parent;
		trigger.prefab = prefab;
		Place(go);
		Frames(1);
		trigger.Tap();
		GameObject copy = GameObject.Find("popup(Clone)");
		Assert.Same(hud.transform, copy.transform.parent);
		// The copy is parented to the anchor's parent and placed at the anchor's x and y, with z
		// set to 200.
		Assert.Equal(new Vector3(3f, 4f, 200f), copy.transform.position);
	}

	[Fact]
	public void MethodTrigger_CallsTheNamedMethod()
	{
		OpenLink link = new GameObject("link").AddComponent<OpenLink>();
		link.link = "http://localhost/hogworld";
		GameObject go = Make("trigger");
		MethodTrigger trigger = go.AddComponent<MethodTrigger>();
		trigger.scriptWithMethodToInvoke = link;
		trigger.methodToInvoke = "OpenExternalLink";
		Place(go);
		Frames(1);
		trigger.Tap();
		Frames(1);
		// The named method runs when the trigger fires, and the opened URL is recorded.
		Assert.Equal("http://localhost/hogworld", Application.openedURL);
	}

	[Fact]
	public void Orientation_FollowsLandscapeDevice_AndOpenLink()
	{
		Input.SetDeviceOrientation(DeviceOrientation.LandscapeRight);
		new GameObject("orientation").AddComponent<OrientationManager>();
		Frames(1);
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		Input.SetDeviceOrientation(DeviceOrientation.Portrait);
		Frames(1);
		// A portrait device leaves the screen in its last landscape orientation.
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		Input.SetDeviceOrientation(DeviceOrientation.LandscapeLeft);
		Frames(1);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);

		OpenLink link = new GameObject("link").AddComponent<OpenLink>();
		link.link = string.Empty;
		link.OpenExternalLink();
		// An empty link opens nothing.
		Assert.Null(Application.openedURL);
	}
}
