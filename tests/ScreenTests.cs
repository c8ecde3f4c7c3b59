/*
 * Exercises the screen-side scripts by building each piece the way a level would and stepping
 * frames: pause and settings menus, inventory counters, close-ups, cut scenes, dialog boxes, the
 * main menu, overlays and animated scenery. Helpers either make objects active at once (Trig,
 * Button, Child) or inactive for Place (Make), and Gui assembles the shared pause interface,
 * storing its parts in fields the tests assert on. Dialog tests read two texts: Table maps key
 * numbers to a line per language, and Text lists speakers and key numbers in numbered sections.
 * Finished sequences are detected through one-shot MethodTriggers whose IsDisabled turns true once
 * fired.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Mode = UIPanelBase.SHOW_MODE;

public class ScreenTests : Level
{
	/// <summary>
	/// A CSV header, then one row per key: KEYNUMBER is what dialog lines refer to, and each
	/// language has a text column and an audio column, so key 1 shows Hello in EN and Hei in NO.
	/// </summary>
	const string Table = "KEYNAME,KEYNUMBER,EN,EN_AUDIO,NO,NO_AUDIO\nGnart,1,Hello,a,Hei,a\nHedgehog,2,Prickly,a,Stikk,a\nNarrator,3,The end,a,Slutt,a\n";
	/// <summary>
	/// Lines after a #n header belong to section n until the next header; with textIndex 1 a box
	/// reads only the three lines of #1, keys 1 to 3.
	/// </summary>
	const string Text = "#1 Gnart: 1\n# Hedgehog: 2\n# Narrator: 3\n#2 Gnart: 9";

	/// <summary>
	/// Set by Gui and Inventory; xUnit makes a new test-class instance per test, so nothing carries
	/// over.
	/// </summary>
	GUIManager gui;
	InventoryManager inv;
	AudioManager am;
	UIPanel settings;
	UIPanel[] pages;
	UIStateToggleBtn sound, voice;

	static GameObject Child(GameObject parent)
	{
		GameObject go = new GameObject("child");
		go.transform.parent = parent.transform;
		return go;
	}

	static T Trig<T>(string name, BaseTrigger.ActivationTypes type = BaseTrigger.ActivationTypes.TAP) where T : BaseTrigger
	{
		// Unlike Make, these objects are active at once; TAP is the default so tests can fire them
		// with Tap().
		T t = new GameObject(name).AddComponent<T>();
		t.activationType = type;
		return t;
	}

	// Fires once (oneShot) when told from outside: IsDisabled() tells that it fired.
	static MethodTrigger End()
	{
		MethodTrigger t = Trig<MethodTrigger>("end", BaseTrigger.ActivationTypes.OTHER);
		t.oneShot = true;
		return t;
	}

	static UIButton Button(MonoBehaviour script, string method)
	{
		GameObject go = new GameObject(method);
		// The MeshRenderer lets tests read renderer.enabled to see whether an arrow is shown; a
		// click calls the named method on script.
		go.AddComponent<MeshRenderer>();
		UIButton b = go.AddComponent<UIButton>();
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	static void Tap()
	{
		// A press frame, then a release frame, so code watching either edge sees it.
		Input.SetMouseButton(0, true);
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	static InventoryCounter Counter()
	{
		GameObject go = new GameObject("counter");
		InventoryCounter c = go.AddComponent<InventoryCounter>();
		// Panel and text share one object: the panel is what shows, the text is what the counter
		// writes.
		c.mainPanel = go.AddComponent<UIPanel>();
		c.counterText = go.AddComponent<SpriteText>();
		return c;
	}

	void Inventory()
	{
		GameObject go = Make("inventory");
		go.AddComponent<UIPanel>();
		inv = go.AddComponent<InventoryManager>();
		inv.plumpetCounter = Counter();
		inv.creeperCounter = Counter();
		inv.specialCounter = Counter();
		// Placed only after its three counters are set, so the manager starts with them wired.
		Place(go);
	}

	// The pause GUI as the level joins it: settings with its toggles, inventory, input, audio, voice.
	void Gui()
	{
		Inventory();
		GameObject s = Make("settings");
		settings = s.AddComponent<UIPanel>();
		SettingsController sc = s.AddComponent<SettingsController>();
		sc.soundCheckbox = sound = s.AddComponent<UIStateToggleBtn>();
		sc.voiceCheckbox = voice = s.AddComponent<UIStateToggleBtn>();
		Place(s);
		GameObject g = Make("gui");
		gui = g.AddComponent<GUIManager>();
		gui.settings = s;
		gui.ivnManager = inv;
		gui.sceneSelector = g.AddComponent<UIPanel>();
		gui.howToPlayPanel = gui.howToPlayElements = g.AddComponent<UIPanel>();
		pages = gui.howToPlayPanels = new[] { g.AddComponent<UIPanel>(), g.AddComponent<UIPanel>(), g.AddComponent<UIPanel>() };
		gui.left = Button(gui, "Left");
		gui.right = Button(gui, "Right");
		gui.optionsBtn = g.AddComponent<UIButton>();
		g.AddComponent<SceneManager>();
		g.AddComponent<InputManager>();
		am = g.AddComponent<AudioManager>();
		am.music = g.AddComponent<AudioSource>();
		// Music is started here so the pause test can see it stop and resume.
		am.music.clip = AudioClip.Create("tune", 60f);
		am.music.Play();
		am.ambient = g.AddComponent<AudioSource>();
		am.cutScene = g.AddComponent<AudioSource>();
		Place(g);
		new GameObject("voice").AddComponent<VoiceManager>();
		// One frame lets every component above run Start.
		Frames(1);
	}

	HogworldCutScene Scene(float length)
	{
		GameObject go = new GameObject("cutscene");
		go.AddComponent<CutsceneManager>();
		HogworldCutScene h = go.AddComponent<HogworldCutScene>();
		h.cutScene = go.AddComponent<CutScene>();
		// Not played here; length sets when the scene ends once something plays it.
		h.cutScene.length = length;
		return h;
	}

	static UIPanel CloseUp(out CloseUpTrigger trigger)
	{
		new GameObject("controller").AddComponent<CloseUpController>();
		GameObject go = Make("closeup");
		UIPanel panel = Child(go).AddComponent<UIPanel>();
		trigger = Trig<CloseUpTrigger>("look");
		// The close-up object is placed only after the trigger refers to it; its panel sits on a
		// child.
		trigger.closeUp = Place(go).AddComponent<CloseUp>();
		return panel;
	}

	HogworldTextboxController Dialog()
	{
		Gui();
		GameObject prefab = Engine.Prefab("box");
		prefab.AddComponent<UIPanel>();
		TextBox box = prefab.AddComponent<TextBox>();
		box.frame = new Rect(0f, 0f, 10f, 4f);
		box.iconName = Child(prefab).AddComponent<SpriteText>();
		box.mainText = Child(prefab).AddComponent<SpriteText>();
		box.mainText.maxWidth = 6f;
		box.textIconPosition = Child(prefab);
		GameObject go = Make("dialog");
		HogworldTextboxController c = go.AddComponent<HogworldTextboxController>();
		c.textBoxPrefab = box;
		c.guiCamera = new GameObject("guicam").AddComponent<Camera>();
		c.mainText = new TextAsset(Table);
		c.firstContinueDelay = 1f;
		// Nine references to one shared icon prefab, one per speaker slot.
		c.speakerPrefabs = Enumerable.Repeat(Engine.Prefab("icon").AddComponent<PackedSprite>(), 9).ToArray();
		Place(go);
		return c;
	}

	TextboxTrigger Talk(MethodTrigger end)
	{
		TextboxTrigger t = Trig<TextboxTrigger>("talk");
		t.textAsset = new TextAsset(Text);
		t.textIndex = 1;
		t.triggerAtEndOfTextbox = new BaseTrigger[] { end };
		// One frame lets the new trigger start before a test taps it.
		Frames(1);
		return t;
	}

	[Fact]
	public void Pause_MenuKeyPausesAndResumesEscapeQuits()
	{
		Gui();
		SceneManager scene = GameManager.Instance.GetObject<SceneManager>();
		// Pausing stops time, shows settings and inventory and stops the music; the key goes up
		// for a frame so the second press is a fresh one that resumes everything.
		Input.SetKey(KeyCode.Menu, true);
		Frames(1);
		Assert.True(scene.GamePaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(settings.showing);
		Assert.True(inv.GetComponent<UIPanel>().showing);
		Assert.False(am.music.isPlaying);
		Input.SetKey(KeyCode.Menu, false);
		Frames(1);
		Input.SetKey(KeyCode.Menu, true);
		Frames(1);
		Assert.False(scene.GamePaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(settings.showing || inv.GetComponent<UIPanel>().showing);
		Assert.True(am.music.isPlaying);
		Assert.False(Application.quitRequested);
		// Escape requests quit.
		Input.SetKey(KeyCode.Escape, true);
		Frames(1);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void CloseUp_ShowsPanelsUntilATapOrJump()
	{
		Gui();
		CloseUpTrigger look;
		UIPanel panel = CloseUp(out look);
		Frames(1);
		// Opening a close-up brings its panel in forward and disables the GUI; any screen tap, or
		// the Jump axis, sends it back and re-enables the GUI.
		look.Tap();
		Assert.Equal(Mode.BringInForward, panel.lastMode);
		Assert.True(gui.disabled);
		Tap();
		Assert.Equal(Mode.BringInBack, panel.lastMode);
		Assert.False(gui.disabled);
		look.Tap();
		Assert.Equal(Mode.BringInForward, panel.lastMode);
		Input.SetAxis("Jump", 1f);
		Frames(1);
		Assert.Equal(Mode.BringInBack, panel.lastMode);
	}

	[Fact]
	public void Cutscene_FadesPlaysRestoresAndFiresEndTriggers()
	{
		Gui();
		GameObject cam = new GameObject("main");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFade>();
		// With a 1 s fade the 4 s scene starts about 1 s after the tap: not yet at 0.5 s, playing
		// at 1.1 s with its camera, elements and music on and the character renderers hidden.
		HogworldCutScene h = Scene(4f);
		h.fadeTime = 1f;
		h.cutSceneCamera = new GameObject("cutcam").AddComponent<Camera>();
		h.cutSceneCamera.enabled = false;
		h.cutSceneElements = new GameObject("elements");
		h.cutSceneElements.active = false;
		h.cutsceneMusic = AudioClip.Create("theme", 30f);
		GameObject actors = new GameObject("actors");
		Renderer actor = Child(actors).AddComponent<MeshRenderer>();
		h.GetComponent<CutsceneManager>().characters = actors;
		MethodTrigger end = End();
		CutSceneTrigger t = Trig<CutSceneTrigger>("start");
		t.hogworldCutScene = h;
		t.triggerAtEndOfCutscene = new BaseTrigger[] { end };
		Frames(1);
		t.Tap();
		Seconds(0.5f);
		Assert.False(h.cutScene.isPlaying);
		Seconds(0.6f);
		Assert.True(h.cutScene.isPlaying && h.cutSceneCamera.enabled && h.cutSceneElements.active);
		Assert.False(actor.enabled);
		Assert.Same(h.cutsceneMusic, am.cutScene.clip);
		Assert.True(am.cutScene.isPlaying);
		// By 4.1 s the end trigger has fired; by 7.1 s the scene, camera, elements and cut-scene
		// audio are off, the characters shown and the level music playing again.
		Seconds(3f);
		Assert.True(end.IsDisabled());
		Seconds(3f);
		Assert.False(h.cutScene.isPlaying || h.cutSceneCamera.enabled || h.cutSceneElements.active || am.cutScene.isPlaying);
		Assert.True(actor.enabled);
		Assert.True(am.music.isPlaying);
	}

	[Fact]
	public void Inventory_CountsSavesRemovesAndShows()
	{
		// Stored before the manager starts so it loads 2 plumpets.
		PlayerPrefs.SetInt("plumpet", 2);
		Inventory();
		InventoryPickup pickup = Trig<InventoryPickup>("pickup");
		pickup.inventoryType = InventoryManager.InventoryType.CREEPER;
		pickup.target = new GameObject("creeper");
		GameObject go = Make("final");
		FinalCounter final = go.AddComponent<FinalCounter>();
		final.creeperInv = inv.creeperCounter;
		final.plumpetInv = inv.plumpetCounter;
		final.creeperCounter = go.AddComponent<SpriteText>();
		final.plumpetCounter = go.AddComponent<SpriteText>();
		Frames(1);
		// The pickup destroys its target and saves 1 creeper at once, but the counter first shows
		// its panel with the old 0 and only updates to 1 and hides within 1.1 s.
		pickup.Tap();
		Frames(1);
		Assert.True(pickup.target == null);
		Assert.Equal(1, PlayerPrefs.GetInt("creeper"));
		SpriteText label = inv.creeperCounter.counterText;
		Assert.Equal("0", label.Text);
		Assert.True(inv.creeperCounter.mainPanel.showing);
		Seconds(1.1f);
		Assert.Equal("1", label.Text);
		Assert.False(inv.creeperCounter.mainPanel.showing);
		Assert.Equal("2", inv.plumpetCounter.counterText.Text);
		// The final counter reads the inventory counters as it starts and formats them as count /
		// 10.
		Place(go);
		Frames(1);
		Assert.Equal("1 / 10", final.creeperCounter.Text);
		Assert.Equal("2 / 10", final.plumpetCounter.Text);
		// ResetInventory zeroes the display and the saved counts; the default of 9 shows plumpet
		// was stored as 0.
		inv.ResetInventory();
		Assert.Equal("0", label.Text);
		Assert.Equal(0, PlayerPrefs.GetInt("plumpet", 9));
	}

	[Fact]
	public void Dialog_PagesThroughTheSectionAndCloses()
	{
		// Voice clips are looked up under ResourcesFolder by language, speaker and three-digit key
		// number.
		string dir = Path.Combine(Path.GetTempPath(), "screen-tests");
		Directory.CreateDirectory(dir + "/Audio/Voice/EN/gnart");
		// A minimal 8-bit mono PCM WAV: 1000 samples per second and 500 data bytes make a 0.5 s
		// clip, the voiceLength asserted below.
		byte[] wav = new byte[544];
		System.Text.Encoding.ASCII.GetBytes("RIFF    WAVEfmt ").CopyTo(wav, 0);
		wav[16] = 16;
		wav[22] = 1;
		BitConverter.GetBytes(1000).CopyTo(wav, 24);
		wav[34] = 8;
		System.Text.Encoding.ASCII.GetBytes("data").CopyTo(wav, 36);
		BitConverter.GetBytes(500).CopyTo(wav, 40);
		File.WriteAllBytes(dir + "/Audio/Voice/EN/gnart/001.wav", wav);
		Engine.ResourcesFolder = dir;
		Dialog();
		MethodTrigger end = End();
		TextboxTrigger t = Talk(end);
		t.Tap();
		TextBox box = t.GetComponentInChildren<TextBox>();
		Assert.Equal("GNART", box.iconName.Text);
		Assert.Equal("Hello", box.mainText.Text);
		// Gnart speaks from the left and the hedgehog from the right, each replacing the single
		// speaker icon; the narrator's line hides the icon.
		Assert.Equal(TextBox.Direction.Left, box.currentDirection);
		Assert.NotNull(box.textIconPosition.GetComponentInChildren<PackedSprite>());
		Assert.Equal(0.5f, box.voiceLength, 3);
		Assert.True(GameManager.Instance.GetObject<VoiceManager>().IsPlaying());
		Assert.True(gui.disabled);
		// A tap before firstContinueDelay (1 s) does not page; after it, each tap advances one
		// line.
		Tap();
		Assert.Equal("Hello", box.mainText.Text);
		Seconds(1f);
		Tap();
		Assert.Equal("HEDGEHOG", box.iconName.Text);
		Assert.Equal("Prickly", box.mainText.Text);
		Assert.Equal(TextBox.Direction.Right, box.currentDirection);
		Assert.Equal(1, box.textIconPosition.transform.childCount);
		Tap();
		Assert.Equal("The end", box.mainText.Text);
		Assert.False(box.textIconPosition.active);
		Assert.False(end.IsDisabled());
		// The tap past the last line fires the end trigger, re-enables the GUI and removes the box
		// within half a second.
		Tap();
		Assert.True(end.IsDisabled());
		Assert.False(gui.disabled);
		Assert.True(box != null);
		Seconds(0.5f);
		Assert.True(box == null);
	}

	[Fact]
	public void Dialog_AutoBoxPagesOnTimerInNorwegianAndClosesTheCloseUp()
	{
		// Set before the box is built, so lines come from the NO column.
		GameManager.Instance.language = "NO";
		Dialog();
		CloseUpTrigger look;
		UIPanel panel = CloseUp(out look);
		MethodTrigger end = End();
		TextboxTrigger t = Talk(end);
		t.autoTextbox = true;
		// An auto box pages every timer second without taps; with closeCloseUp the close-up panel
		// stays forward until the last line ends, then goes back.
		t.timer = 1f;
		t.closeCloseUp = true;
		look.Tap();
		t.Tap();
		TextBox box = t.GetComponentInChildren<TextBox>();
		Assert.Equal("Hei", box.mainText.Text);
		Seconds(1.1f);
		Assert.Equal("PINNSVINET", box.iconName.Text);
		Assert.Equal("Stikk", box.mainText.Text);
		Assert.NotNull(box.textIconPosition.GetComponentInChildren<PackedSprite>());
		Seconds(1f);
		Assert.Equal("Slutt", box.mainText.Text);
		Assert.Equal(Mode.BringInForward, panel.lastMode);
		Seconds(1f);
		Assert.True(end.IsDisabled());
		Assert.Equal(Mode.BringInBack, panel.lastMode);
		// A manual box in a close-up pages on the release, not the press.
		t.autoTextbox = false;
		look.Tap();
		t.Tap();
		// Waits past firstContinueDelay so paging is allowed when the press comes.
		Seconds(1.1f);
		box = t.GetComponentInChildren<TextBox>();
		Input.SetMouseButton(0, true);
		Frames(1);
		Assert.Equal("Hei", box.mainText.Text);
		Input.SetMouseButton(0, false);
		Frames(1);
		Assert.Equal("Stikk", box.mainText.Text);
	}

	[Fact]
	public void MainMenu_OptionsAfterTheDismissThenStart()
	{
		// Set so StartClicked can be seen resetting the saved count to 0.
		PlayerPrefs.SetInt("plumpet", 3);
		Gui();
		CutSceneTrigger opening = Trig<CutSceneTrigger>("opening", BaseTrigger.ActivationTypes.OTHER);
		opening.hogworldCutScene = Scene(5f);
		opening.hogworldCutScene.fadeOut = false;
		MethodTrigger start = End();
		GameObject go = Make("menu");
		MainMenuManager menu = go.AddComponent<MainMenuManager>();
		menu.guiManager = gui;
		menu.mainMenu = go.AddComponent<UIPanel>();
		menu.optionsBack = Button(gui, "ToggleSettings");
		menu.cutSceneToTrigger = opening;
		menu.triggersAtStart = new BaseTrigger[] { start };
		Place(go);
		Frames(1);
		Assert.True(menu.mainMenu.showing);
		// OptionsClicked hides the menu at once, but settings show only within 10 frames, with
		// time stopped; the back button calls ToggleSettings, which restores the menu and time.
		menu.OptionsClicked();
		Assert.False(menu.mainMenu.showing || settings.showing);
		Frames(10);
		Assert.True(settings.showing);
		Assert.Equal(0f, Time.timeScale);
		menu.optionsBack.Click();
		Assert.True(menu.mainMenu.showing);
		Assert.False(settings.showing);
		Assert.Equal(1f, Time.timeScale);
		// Start also plays the opening cut scene and fires the start triggers.
		menu.StartClicked();
		Assert.Equal(0, PlayerPrefs.GetInt("plumpet"));
		Assert.True(opening.hogworldCutScene.cutScene.isPlaying);
		Assert.True(start.IsDisabled());
		menu.HowToPlayBack();
		Assert.True(settings.showing);
		Assert.False(menu.mainMenu.showing);
	}

	[Fact]
	public void GUIManager_PagesArrowsSettingsAndSceneSelection()
	{
		Gui();
		UIButton left = gui.left, right = gui.right;
		// How-to-play opens on page 0 with the left arrow hidden and the options button disabled;
		// the arrows clamp at both ends, so extra clicks do nothing and the right arrow hides on
		// the last page.
		Button(gui, "HowToPlayClicked").Click();
		Assert.True(pages[0].showing);
		Assert.False(settings.showing || left.renderer.enabled);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, gui.optionsBtn.controlState);
		left.Click();
		right.Click();
		right.Click();
		right.Click();
		Assert.True(pages[2].showing);
		Assert.False(pages[0].showing || pages[1].showing || right.renderer.enabled);
		left.Click();
		Assert.True(pages[1].showing && right.renderer.enabled && left.renderer.enabled);
		gui.HowToPlayBack();
		Assert.True(settings.showing);
		Assert.DoesNotContain(pages, p => p.showing);
		gui.SceneSelectionClicked();
		Assert.True(gui.sceneSelector.showing);
		Assert.False(settings.showing);
		// Leaving scene selection re-enables the options button.
		gui.SceneSelectionBack();
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, gui.optionsBtn.controlState);
		gui.ToggleSettings();
		Assert.Equal(0f, Time.timeScale);
		gui.ToggleSettings();
		Assert.Equal(1f, Time.timeScale);
		// While the GUI is disabled, ToggleSettings does nothing.
		gui.disabled = true;
		gui.ToggleSettings();
		Assert.False(gui.settingsOn);
	}

	[Fact]
	public void SettingsToggles_ShowApplyAndSaveTheFlags()
	{
		PlayerPrefs.SetInt("voice", 0);
		Gui();
		// Saved voice 0 shows its checkbox DOWN; with no saved sound the box shows UP and nothing
		// is written until it is toggled.
		Assert.Equal((int)UI3DButtonState.UP, sound.StateNum);
		Assert.Equal((int)UI3DButtonState.DOWN, voice.StateNum);
		Assert.Equal(-1, PlayerPrefs.GetInt("sound", -1));
		// Toggling sound mutes the listener and saves 0, toggling it again restores volume 1 and
		// saves 1; toggling voice turns it on and saves 1.
		sound.ToggleState();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		voice.ToggleState();
		Assert.True(GameManager.Instance.VoiceOn);
		Assert.Equal(1, PlayerPrefs.GetInt("voice"));
		sound.ToggleState();
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		GameManager.Instance.VoiceOn = false;
		// After VoiceOn is set false, ToggleVoice leaves the audio manager with voice off.
		GameManager.Instance.GetObject<SceneManager>().ToggleVoice();
		Assert.False(am.IsVoiceOn());
	}

	[Fact]
	public void GUIOverlay_PausesInputThenClosesAndGoes()
	{
		Gui();
		GameObject go = Make("overlay");
		GUIOverlay overlay = go.AddComponent<GUIOverlay>();
		overlay.panel = go.AddComponent<UIPanel>();
		overlay.mainObject = go;
		Place(go);
		Frames(1);
		// Placing the overlay brings its panel in and disables the GUI; Close re-enables the GUI,
		// and the object is destroyed between 3 and 11 frames later.
		Assert.Equal(Mode.BringInForward, overlay.panel.lastMode);
		Assert.True(gui.disabled);
		overlay.DismissBack();
		Assert.Equal(Mode.DismissBack, overlay.panel.lastMode);
		overlay.DismissForward();
		Assert.Equal(Mode.DismissForward, overlay.panel.lastMode);
		overlay.Close();
		Assert.False(gui.disabled);
		Frames(3);
		Assert.True(go != null);
		Frames(8);
		Assert.True(go == null);
	}

	[Fact]
	public void FadeCredits_FadesInHoldsAndFadesOut()
	{
		GameObject go = Make("credits");
		FadeCredits credits = go.AddComponent<FadeCredits>();
		credits.fadeTime = 1f;
		credits.visibleTime = 2f;
		SpriteText text = Child(go).AddComponent<SpriteText>();
		SimpleSprite sprite = Child(go).AddComponent<SimpleSprite>();
		UIButton button = Child(go).AddComponent<UIButton>();
		Place(go);
		// Fade 1 s in, visible 2 s, fade 1 s out: alpha starts at 0, is mid-fade at 0.5 s, 1 at
		// 1.2 s and still at 2.7 s, back to 0 by 4.2 s, for text, sprites and buttons alike.
		Assert.Equal(0f, text.Color.a);
		Seconds(0.5f);
		Assert.InRange(text.Color.a, 0.2f, 0.8f);
		Seconds(0.7f);
		Assert.Equal(1f, sprite.Color.a, 3);
		Seconds(1.5f);
		Assert.Equal(1f, button.Color.a, 3);
		Seconds(1.5f);
		Assert.Equal(0f, text.Color.a, 3);
		Assert.Equal(0f, button.Color.a, 3);
	}

	[Fact]
	public void CutsceneLists_PlayStopAndAfterScenes()
	{
		GameObject bird = Make("bird");
		bird.AddComponent<Animation>().AddClip(new AnimationClip("idle", 1f));
		IdleAnimator idle = bird.AddComponent<IdleAnimator>();
		idle.defaultAnimationClip = bird.animation["idle"].clip;
		Place(bird);
		GameObject go = new GameObject("intro");
		CutScenesValleyIntro intro = go.AddComponent<CutScenesValleyIntro>();
		intro.birdyIdleAnimator = idle;
		intro.cutScenes = new[] { go.AddComponent<CutScene>(), go.AddComponent<CutScene>(), go.AddComponent<CutScene>() };
		intro.cutScenes[0].length = intro.cutScenes[1].length = intro.cutScenes[2].length = 5f;
		AnimationEvents events = go.AddComponent<AnimationEvents>();
		events.cutScenes = intro;
		events.birdIdleAnimator = idle;
		events.zzz = go.AddComponent<ParticleEmitter>();
		events.birdTrigger = Trig<MethodTrigger>("bird");
		events.birdTrigger.activatedAtStart = false;
		Frames(1);
		// Animation events arrive as messages: waking Gnart moves from scene 0 to 1 and stops the
		// zzz particles; the bird landing stops scene 1, returns the bird to its idle clip and
		// leaves birdTrigger enabled.
		go.SendMessage("StartWakingGnart");
		go.SendMessage("GnartAwake");
		Assert.True(intro.cutScenes[1].isPlaying);
		Assert.False(intro.cutScenes[0].isPlaying || events.zzz.emit);
		go.SendMessage("BirdyIntroLanded");
		Assert.False(intro.cutScenes[1].isPlaying || events.birdTrigger.IsDisabled());
		Assert.True(bird.animation.IsPlaying("idle"));
		intro.PlayNextCutScene();
		Assert.True(intro.cutScenes[2].isPlaying);
		Assert.False(intro.cutScenes[1].isPlaying);

		GameObject goda = new GameObject("goda");
		goda.AddComponent<Animation>().AddClip(new AnimationClip("swim", 1f));
		AfterGodaCutScene after = go.AddComponent<AfterGodaCutScene>();
		after.goda = goda;
		after.newGodaPosition = new Vector3(1f, 2f, 3f);
		after.idleAnimation = goda.animation["swim"].clip;
		after.deactivateBibi = new GameObject("bibi");
		// Trigger moves goda to the new local position, deactivates bibi and plays the idle clip.
		after.Trigger();
		Assert.Equal(new Vector3(1f, 2f, 3f), goda.transform.localPosition);
		Assert.False(after.deactivateBibi.active);
		Assert.True(goda.animation.IsPlaying("swim"));
	}

	[Fact]
	public void TextureScroll_StartsOnEntryAndWhenTheCutsceneEnds()
	{
		TextureAnimator well = new GameObject("water").AddComponent<TextureAnimator>();
		TextureAnimator cave = new GameObject("cave").AddComponent<TextureAnimator>();
		well.xSpeed = cave.xSpeed = 1f;
		well.disabled = cave.disabled = true;
		well.gameObject.AddComponent<MeshRenderer>();
		cave.gameObject.AddComponent<MeshRenderer>();
		GameObject zone = new GameObject("well");
		zone.AddComponent<BoxCollider>().isTrigger = true;
		zone.AddComponent<WellTrigger>().targets = new[] { well };
		GameObject gnart = new GameObject("gnart");
		gnart.AddComponent<BoxCollider>();
		gnart.transform.position = new Vector3(5f, 0f, 0f);
		GameObject scene = new GameObject("cutscene");
		CutScene cut = scene.AddComponent<CutScene>();
		cut.length = 1f;
		scene.AddComponent<TextureCutSceneTrigger>().tAnimator = new[] { cave };
		// Gnart's box starts outside the well zone, so after two frames the texture has not
		// scrolled; once he is moved inside it scrolls within four frames.
		Frames(2);
		Assert.Equal(0f, well.renderer.material.mainTextureOffset.x);
		gnart.transform.position = Vector3.zero;
		Frames(4);
		Assert.True(well.renderer.material.mainTextureOffset.x > 0f);
		// The cave animator stays disabled while the 1 s cut scene plays and is enabled once it
		// ends.
		cut.Play();
		Seconds(0.5f);
		Assert.True(cave.disabled);
		Seconds(0.6f);
		Assert.False(cave.disabled);
	}
}
