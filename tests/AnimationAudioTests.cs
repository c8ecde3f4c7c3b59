/*
 * Tests the animation, audio and particle behaviours on the stub engine. Each test builds objects
 * with the helpers below and the inherited Make and Place, advances time with Frames and Seconds,
 * then checks clip names, weights, volumes and play states. Every test that taps a trigger first
 * advances at least one frame after placing it. Several tests write global state that outlives
 * them: Random.seed for repeatable picks, Engine.ResourcesFolder, and the sound and voice flags on
 * GameManager.Instance. Clip lengths are chosen against the waits, so many checks fall just before
 * and just after a clip ends.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AnimationAudioTests : Level
{
	/// <summary>
	/// Adds every clip in argument order and makes the first one the default clip, which is why the
	/// door's idle state shows its first clip, shut; with no clips, clips[0] throws
	/// IndexOutOfRangeException.
	/// </summary>
	static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach(AnimationClip c in clips)
		{
			a.AddClip(c);
		}
		a.clip = clips[0];
		return a;
	}

	/// <summary>
	/// Length defaults to 1, so waits of 0.9 and then 0.2 seconds straddle the end of such a clip.
	/// </summary>
	static AnimationClip Clip(string name, float length = 1f)
	{
		return new AnimationClip(name, length);
	}

	/// <summary>
	/// The trigger gets a new object of its own and is not placed; callers configure it and then
	/// call Place.
	/// </summary>
	static T Trigger<T>(string name) where T : BaseTrigger
	{
		return Make(name).AddComponent<T>();
	}

	/// <summary>
	/// Reads the private currentState field by reflection and compares its text with "PAUSE"; if
	/// the field is renamed, GetField returns null and the call throws NullReferenceException
	/// instead of failing an assertion.
	/// </summary>
	static bool InputPaused(InputManager im)
	{
		return typeof(InputManager).GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(im).ToString() == "PAUSE";
	}

	/// <summary>
	/// A clip 60 seconds long outlasts all the waits in the AudioManager test, which come to under
	/// ten seconds, so any stop seen there comes from the manager rather than from the clip ending.
	/// </summary>
	static AudioSource Source(string name, float volume)
	{
		AudioSource source = new GameObject(name).AddComponent<AudioSource>();
		source.clip = AudioClip.Create(name, 60f);
		source.volume = volume;
		return source;
	}

	/// <summary>
	/// All three sources sit on the manager's own object, unlike the AudioManager test, which gives
	/// each source its own object through Source.
	/// </summary>
	static AudioManager Audio()
	{
		GameObject go = Make("audio");
		AudioManager am = go.AddComponent<AudioManager>();
		am.music = go.AddComponent<AudioSource>();
		am.ambient = go.AddComponent<AudioSource>();
		am.cutScene = go.AddComponent<AudioSource>();
		Place(go);
		return am;
	}

	[Fact]
	public void AnimTrigger_CrossFadesNextClip()
	{
		GameObject go = Make("sign");
		Animation a = Anim(go, Clip("idle"), Clip("wave"), Clip("spin"));
		AnimTrigger t = go.AddComponent<AnimTrigger>();
		t.animation = a;
		Place(go);
		Frames(1);
		// Each Tap moves to the next clip in the order Anim added them and wraps round: taps one
		// to four give idle, wave, spin and idle again.
		t.Tap();
		Assert.Equal("idle", a.playingClipName);
		t.Tap();
		t.Tap();
		Assert.Equal("spin", a.playingClipName);
		// The clip left behind by the change to spin must no longer report as playing.
		Assert.False(a.IsPlaying("wave"));
		t.Tap();
		Assert.Equal("idle", a.playingClipName);
		AnimTrigger startup = Trigger<AnimTrigger>("startup");
		startup.animation = Anim(startup.gameObject, Clip("open"));
		// A STARTUP trigger fires with no Tap; one frame after Place its clip is already playing.
		startup.activationType = BaseTrigger.ActivationTypes.STARTUP;
		Place(startup.gameObject);
		Frames(1);
		Assert.Equal("open", startup.animation.playingClipName);
	}

	[Fact]
	public void AnimationTrigger_PlaysInOrderRevertsAndReleasesInput()
	{
		InputManager im = Place(Make("input")).AddComponent<InputManager>();
		GameObject bird = Make("bird");
		Animation a = Anim(bird, Clip("idle"), Clip("peck"), Clip("flap", 0.5f));
		a["idle"].wrapMode = WrapMode.Loop;
		a.Play("idle");
		Place(bird);
		AnimationTrigger t = Trigger<AnimationTrigger>("trigger");
		t.targetObject = bird;
		t.animations = new[] { "peck", "flap" };
		t.revertToDefault = t.disableWhilePlaying = t.freezeInput = true;
		Place(t.gameObject);
		Frames(1);
		t.Tap();
		// The first play is checked one frame after the Tap; while peck runs, the trigger is
		// disabled and the InputManager is in PAUSE.
		Frames(1);
		Assert.Equal("peck", a.playingClipName);
		Assert.True(t.IsDisabled() && InputPaused(im));
		// peck is 1 long, so 1.1 seconds later the bird has gone back to its looping idle and both
		// locks are released.
		Seconds(1.1f);
		Assert.Equal("idle", a.playingClipName);
		Assert.False(t.IsDisabled() || InputPaused(im));
		// The second Tap plays the next entry, flap, instead of restarting peck.
		t.Tap();
		Assert.Equal("flap", a.playingClipName);
		// Stopping flap by hand must still clear both locks; the 0.6 wait covers flap's length of
		// 0.5.
		t.StopAnimations();
		Seconds(0.6f);
		Assert.False(t.IsDisabled() || InputPaused(im));
		AnimationTrigger startup = Trigger<AnimationTrigger>("startup");
		startup.targetObject = bird;
		startup.animations = new[] { "peck" };
		startup.activationType = BaseTrigger.ActivationTypes.STARTUP;
		// With oneShot set, the trigger stays disabled after peck ends instead of re-enabling as
		// the first trigger did.
		startup.oneShot = startup.disableWhilePlaying = true;
		Place(startup.gameObject);
		Frames(1);
		Assert.Equal("peck", a.playingClipName);
		Seconds(1.1f);
		Assert.True(startup.IsDisabled());
	}

	[Fact]
	public void AnimationTrigger_PingPongRandomPausesAndBlendAll()
	{
		GameObject door = Make("door");
		Animation a = Anim(door, Clip("shut"), Clip("open"), Clip("creak"), Clip("rattle"));
		Place(door);
		AnimationTrigger pp = Trigger<AnimationTrigger>("pp");
		pp.targetObject = door;
		pp.animations = new[] { "open" };
		pp.pingPong = true;
		Place(pp.gameObject);
		Frames(1);
		pp.Tap();
		Seconds(1.1f);
		// The second Tap plays open backwards: three frames in, its speed is negative and its time
		// has dropped below 0.95 from the end at 1.
		pp.Tap();
		Frames(3);
		Assert.True(a["open"].speed < 0 && a["open"].time < 0.95f && a.IsPlaying("open"));
		// A further second takes the reversed clip past its start, so it stops.
		Seconds(1f);
		Assert.False(a.IsPlaying("open"));

		// The fixed seed makes the random pick repeat from run to run; the pause is fixed because
		// the lower and upper limits are both 2.
		Random.seed = 3;
		AnimationTrigger rnd = Trigger<AnimationTrigger>("rnd");
		rnd.targetObject = door;
		rnd.animations = new[] { "creak", "rattle" };
		rnd.randomAnimation = rnd.loop = rnd.pauseBetweenAnimations = true;
		rnd.lowerPauseTime = rnd.upperPauseTime = 2f;
		Place(rnd.gameObject);
		Frames(1);
		rnd.Tap();
		Assert.Contains(a.playingClipName, rnd.animations);
		Seconds(0.5f);
		// Between picks, the door shows its default clip shut.
		Assert.Equal("shut", a.playingClipName);
		Seconds(1f);
		Assert.Contains(a.playingClipName, rnd.animations);

		AnimationTrigger all = Trigger<AnimationTrigger>("all");
		all.targetObject = door;
		all.animations = new[] { "rattle" };
		all.blendAll = all.disableWhilePlaying = true;
		all.blendOnAnimation = "open";
		Place(all.gameObject);
		Frames(1);
		// rnd loops, so it is stopped first to keep it from replacing the clips checked below.
		rnd.StopAnimations();
		all.Tap();
		Seconds(3f);
		// With blendAll, rattle is layered onto open rather than replacing it, and three seconds
		// on the trigger is no longer disabled.
		Assert.True(a.IsPlaying("open") && a.IsPlaying("rattle"));
		Assert.Equal(AnimationBlendMode.Additive, a["rattle"].blendMode);
		Assert.False(all.IsDisabled());
	}

	/// <summary>
	/// Writes the 44-byte header of an uncompressed WAV file followed by silent samples. The u8
	/// literals write raw ASCII bytes, where Write(string) would add a length prefix.
	/// </summary>
	static void Wav(string path, int rate, short channels, short bits, int frames)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using BinaryWriter w = new BinaryWriter(File.Create(path));
		// Bytes per frame: 2 channels of 16 bits give 4.
		int block = channels * bits / 8;
		w.Write("RIFF"u8);
		// The RIFF size counts everything after this field: 36 header bytes plus the data, so
		// 11025 frames of 4 bytes give 44136.
		w.Write(36 + frames * block);
		w.Write("WAVEfmt "u8);
		w.Write(16);
		// Format code 1 marks uncompressed PCM samples.
		w.Write((short)1);
		w.Write(channels);
		w.Write(rate);
		w.Write(rate * block);
		w.Write((short)block);
		w.Write(bits);
		w.Write("data"u8);
		w.Write(frames * block);
		w.Write(new byte[frames * block]);
	}

	[Fact]
	public void AudioTrigger_PlaysResourceClipAndIsDisabledForItsLength()
	{
		// A folder named with a new Guid keeps files from other runs out.
		string root = Path.Combine(Path.GetTempPath(), "res" + System.Guid.NewGuid());
		// 11025 frames at 22050 Hz make 0.5 seconds of audio, the clip length the test checks.
		Wav(Path.Combine(root, "Audio", "Sound_FX", "pop.wav"), 22050, 2, 16, 11025);
		Engine.ResourcesFolder = root;
		AudioTrigger t = Trigger<AudioTrigger>("bell");
		// With useResources set, audioFile "pop" is expected to load the file written under
		// Audio/Sound_FX.
		t.useResources = true;
		t.audioFile = "pop";
		Place(t.gameObject);
		Frames(1);
		t.Tap();
		Assert.Equal(0.5f, t.audio.clip.length, 3);
		Assert.True(t.audio.isPlaying && t.IsDisabled());
		// The 0.6 wait passes the 0.5 clip, after which the trigger is enabled again.
		Seconds(0.6f);
		Assert.False(t.audio.isPlaying || t.IsDisabled());
		// With oneShot set, the trigger is still disabled once this second play is over.
		t.oneShot = true;
		t.Tap();
		Seconds(0.6f);
		Assert.True(t.IsDisabled());
		Directory.Delete(root, true);
	}

	[Fact]
	public void AudioTrigger_CyclesAndHandsMusicToAudioManager()
	{
		AudioManager am = Audio();
		AudioTrigger t = Trigger<AudioTrigger>("jukebox");
		t.cycle = t.isMusic = true;
		t.disableWhilePlaying = false;
		t.audioCycle = new[] { AudioClip.Create("a", 9f), AudioClip.Create("b", 9f) };
		Place(t.gameObject);
		Frames(1);
		// Taps one, two and three pick a, b and a again, wrapping round the two clips.
		t.Tap();
		t.Tap();
		Assert.Equal("b", am.music.clip.name);
		t.Tap();
		Assert.Equal("a", am.music.clip.name);
		// With isMusic set, the clip plays on the AudioManager's music source and not on the
		// trigger's own source.
		Assert.True(am.music.isPlaying);
		Assert.False(t.audio.isPlaying);
	}

	[Fact]
	public void ParticleTrigger_BurstsACopyAndShutsOff()
	{
		GameObject prefab = Engine.Prefab("sparks");
		ParticleEmitter sparks = prefab.AddComponent<ParticleEmitter>();
		ParticleTrigger t = Trigger<ParticleTrigger>("torch");
		t.emitterPrefab = sparks;
		t.shutOffTime = 1f;
		Place(t.gameObject);
		Frames(1);
		// Tap plays a copy of the prefab's emitter, not the prefab itself, and the copy emits one
		// burst.
		t.Tap();
		ParticleEmitter copy = t.emitter;
		Assert.NotSame(sparks, copy);
		Assert.True(copy.emit && copy.emittedBursts == 1);
		// 1.1 seconds passes the shutOffTime of 1, so the copy has stopped emitting.
		Seconds(1.1f);
		Assert.False(copy.emit);
		// With particleOneShot set, the next Tap makes a fresh copy that fires its one burst but
		// leaves emit off.
		t.particleOneShot = true;
		t.Tap();
		Assert.NotSame(copy, t.emitter);
		Assert.False(t.emitter.emit);
		Assert.Equal(1, t.emitter.emittedBursts);
	}

	[Fact]
	public void AudioManager_FadesPausesMutesAndSetsVolumes()
	{
		VoiceManager voice = Place(Make("voice")).AddComponent<VoiceManager>();
		SceneManager scene = Place(Make("scene")).AddComponent<SceneManager>();
		GameObject go = Make("audio");
		// This first AudioSource is go.audio, which PlayClip uses at the end of the test; music,
		// ambient and cutScene live on their own objects.
		go.AddComponent<AudioSource>();
		AudioManager audio = go.AddComponent<AudioManager>();
		audio.music = Source("music", 0.8f);
		audio.ambient = Source("ambient", 0.5f);
		audio.cutScene = Source("cutscene", 0.6f);
		Place(go);
		// Music fades in towards its own 0.8: about 0.4 after one second and 0.8 by 2.2 seconds,
		// which fits a fade of roughly two seconds.
		audio.music.Play();
		Seconds(1f);
		Assert.InRange(audio.music.volume, 0.35f, 0.45f);
		Seconds(1.2f);
		Assert.Equal(0.8f, audio.music.volume, 2);

		voice.PlayVoice(AudioClip.Create("line", 10f));
		// SetPause stops music, voice and ambient. On resume ambient stays off, because it was
		// never started.
		audio.SetPause(true);
		Assert.False(audio.music.isPlaying || voice.IsPlaying() || audio.ambient.isPlaying);
		audio.SetPause(false);
		Assert.True(audio.music.isPlaying && voice.IsPlaying());
		Assert.False(audio.ambient.isPlaying);

		// The flag is cleared first; ToggleSound then leaves the listener at volume 0.
		GameManager.Instance.SoundOn = false;
		audio.ToggleSound();
		Assert.Equal(0f, AudioListener.volume);
		// ChangeVolume sets the named channel directly, so music drops from 0.8 to 0.3.
		scene.ChangeVolume("music", 0.3f);
		scene.ChangeVolume("voice", 0.2f);
		Assert.Equal(0.3f, audio.music.volume);
		Assert.Equal(0.2f, voice.audio.volume);

		// Music fades out while the cutscene clip fades in to its source's 0.6; a wait of 2.2
		// seconds is long enough for both fades.
		audio.FadeOutMusic();
		AudioClip theme = AudioClip.Create("theme", 30f);
		audio.FadeInCutsceneMusic(theme);
		Seconds(2.2f);
		Assert.False(audio.music.isPlaying);
		Assert.True(audio.cutScene.isPlaying);
		Assert.Equal(0.6f, audio.cutScene.volume, 2);
		// Resume swaps back: the cutscene stops and music returns at 0.3, the volume set through
		// ChangeVolume, not the earlier 0.8.
		audio.Resume();
		Seconds(2.2f);
		Assert.False(audio.cutScene.isPlaying);
		Assert.True(audio.music.isPlaying);
		Assert.Equal(0.3f, audio.music.volume, 2);
		// Calling Resume one second into a fade-out still brings music back to 0.3, and this time
		// ambient starts as well.
		audio.FadeOutMusic();
		Seconds(1f);
		audio.Resume();
		Seconds(2.2f);
		Assert.True(audio.music.isPlaying && audio.ambient.isPlaying);
		Assert.Equal(0.3f, audio.music.volume, 2);

		// PlayMusic puts theme on the music source; PlayClip with true plays the clip looping on
		// the manager's own source.
		audio.PlayMusic(theme);
		audio.PlayClip(theme, true);
		Assert.Same(theme, audio.music.clip);
		Assert.True(go.audio.isPlaying && go.audio.loop);
	}

	[Fact]
	public void VoiceManager_PausesKeepingItsPlaceAndHonoursVoiceOff()
	{
		AudioManager am = Audio();
		VoiceManager vm = Place(Make("voice")).AddComponent<VoiceManager>();
		Frames(1);
		vm.PlayVoice(AudioClip.Create("hi", 1f));
		Seconds(0.5f);
		// The line is paused half way through its length of 1, and waiting a second must not use
		// up the rest. After UnPause it is still playing 0.4 seconds later and has ended within
		// 0.2 more, about one second of playing time in all.
		vm.Pause();
		Seconds(1f);
		Assert.False(vm.IsPlaying());
		vm.UnPause();
		Seconds(0.4f);
		Assert.True(vm.IsPlaying());
		Seconds(0.2f);
		Assert.False(vm.IsPlaying());
		// With voice off, PlayVoice still plays the clip, but at volume 0.
		GameManager.Instance.VoiceOn = false;
		am.ToggleVoice();
		vm.PlayVoice(AudioClip.Create("hi", 1f));
		Assert.True(vm.IsPlaying());
		Assert.Equal(0f, vm.audio.volume);
		// StopVoice also clears the clip.
		vm.StopVoice();
		Assert.False(vm.IsPlaying());
		Assert.Null(vm.audio.clip);
	}

	[Fact]
	public void AudioIntroLoop_PlaysIntroThenLoop()
	{
		AudioIntroLoop m = Make("music").AddComponent<AudioIntroLoop>();
		m.intro = AudioClip.Create("intro", 1f);
		m.loop = AudioClip.Create("loop", 2f);
		Place(m.gameObject);
		Frames(1);
		// The intro plays first; 1.1 seconds on, the loop clip has replaced it, and five seconds
		// after that it is still looping.
		Assert.Same(m.intro, m.audio.clip);
		Seconds(1.1f);
		Assert.Same(m.loop, m.audio.clip);
		Seconds(5f);
		Assert.True(m.audio.isPlaying && m.audio.loop);
	}

	[Fact]
	public void FlaggerCave_FaceOverlaysBlinkLookAndSmile()
	{
		// Seed 5 makes any random choice in FlaggerCave repeat from run to run.
		Random.seed = 5;
		GameObject go = Make("flagger");
		FlaggerCave f = go.AddComponent<FlaggerCave>();
		// The clips are stored in FlaggerCave's fields inside the argument list, so the script and
		// the Animation hold the same clip objects.
		Animation a = Anim(go, f.flying = Clip("fly"), f.smile = Clip("smile"), f.blink = Clip("blink", 0.5f), f.talk = Clip("talk"), f.look = Clip("look"));
		a["fly"].wrapMode = WrapMode.Loop;
		a.Play("fly");
		Place(go);
		Frames(1);
		Assert.True(a.IsPlaying("fly") && a.IsPlaying("blink") && a["talk"].wrapMode == WrapMode.PingPong);
		// At the start, blink plays over fly at weight 0.25; 5.6 seconds later it is at full
		// weight.
		Assert.Equal(0.25f, a["blink"].weight);
		Seconds(5.6f);
		Assert.Equal(1f, a["blink"].weight);
		// After DoneTalking and 6.1 seconds, look is at full weight and smile has come in at 0.25.
		// EndOfPath then raises smile to 1 on layer 10 while fly keeps playing.
		f.DoneTalking();
		Seconds(6.1f);
		Assert.Equal(1f, a["look"].weight);
		Assert.Equal(0.25f, a["smile"].weight);
		f.EndOfPath();
		Assert.Equal(1f, a["smile"].weight);
		Assert.Equal(10, a["smile"].layer);
		Assert.True(a.IsPlaying("fly"));
	}

	[Fact]
	public void GnartCaveAndForest_FearThenQueuedIdle()
	{
		GameObject go = Make("gnart");
		Animation a = Anim(go, Clip("walk"), Clip("scared"), Clip("idlescared"));
		a["walk"].wrapMode = WrapMode.Loop;
		GnartCave c = go.AddComponent<GnartCave>();
		GnartForest f = go.AddComponent<GnartForest>();
		c.gnartAnimation = f.gnartAnimation = a;
		c.scared = f.scared = a["scared"].clip;
		c.idlescared = f.idlescared = a["idlescared"].clip;
		Place(go);
		// Both scripts go through the same steps on the shared Animation, with walk restarted
		// before each.
		foreach(System.Action fear in new System.Action[] { c.GnartFear, f.GnartFear })
		{
			a.Play("walk");
			fear();
			// scared is 1 long: it is still playing at 0.9 seconds, and by 1.1 seconds idlescared
			// has followed it.
			Seconds(0.9f);
			Assert.Equal("scared", a.playingClipName);
			Seconds(0.2f);
			Assert.Equal("idlescared", a.playingClipName);
		}
	}

	[Fact]
	public void GnartIntro_LooksAroundOverTheBase()
	{
		GameObject go = Make("gnart");
		GnartIntro g = go.AddComponent<GnartIntro>();
		g.anim = Anim(go, Clip("idle"), g.lookAround = Clip("look"));
		g.anim["idle"].wrapMode = WrapMode.Loop;
		g.anim.Play("idle");
		Place(go);
		Frames(1);
		// look starts at weight 0.25 over the looping idle; StartLookAround brings it to 1 within
		// 3 seconds, with idle still playing underneath.
		Assert.Equal(0.25f, g.anim["look"].weight);
		g.StartLookAround();
		Seconds(3f);
		Assert.Equal(1f, g.anim["look"].weight);
		Assert.True(g.anim.IsPlaying("idle") && g.anim.IsPlaying("look"));
	}

	[Fact]
	public void IdleAnimator_BlendsRandomClipsBackToDefault()
	{
		// Seed 2 fixes the random picks, so both picks, and the check that they differ, come out
		// the same on every run.
		Random.seed = 2;
		GameObject go = Make("bird");
		IdleAnimator idle = go.AddComponent<IdleAnimator>();
		Animation a = Anim(go, idle.defaultAnimationClip = Clip("idle"), Clip("scratch", 0.5f), Clip("yawn", 0.5f));
		a["idle"].wrapMode = WrapMode.Loop;
		idle.randomAnimationClips = new[] { a["scratch"].clip, a["yawn"].clip };
		idle.playAutomatically = true;
		// With a fixed pause of 1 second and no random range, idle holds until about 1 second. The
		// 0.5-long pick is over by 1.6 seconds, and another pick is running by 2.1.
		idle.staticPauseTime = 1f;
		idle.randomPauseTimeRange = 0f;
		Place(go);
		Seconds(0.9f);
		Assert.Equal("idle", a.playingClipName);
		Seconds(0.2f);
		string first = a.playingClipName;
		Assert.NotEqual("idle", first);
		Seconds(0.5f);
		Assert.Equal("idle", a.playingClipName);
		Seconds(0.5f);
		Assert.NotEqual(first, a.playingClipName);
		Assert.NotEqual("idle", a.playingClipName);
	}

	[Fact]
	public void Creeper_PlaysReversesAndReverts()
	{
		GameObject go = Make("creeper");
		Creeper c = go.AddComponent<Creeper>();
		c.anim = Anim(go, Clip("sway"), c.clipToPlay = Clip("creep"));
		c.anim["creep"].wrapMode = WrapMode.ClampForever;
		c.anim.Play("sway");
		Place(go);
		// PlayClip is called by name through SendMessage; with ClampForever set, the 1-long creep
		// is held at time 1 after 1.5 seconds.
		go.SendMessage("PlayClip");
		Seconds(1.5f);
		Assert.Equal("creep", c.anim.playingClipName);
		Assert.Equal(1f, c.anim["creep"].time);
		// ReversePlay runs creep backwards at normal speed: its time is 0.5 after half a second,
		// and once 0.6 seconds more have passed the object is back on sway.
		go.SendMessage("ReversePlay");
		Seconds(0.5f);
		Assert.Equal(0.5f, c.anim["creep"].time, 2);
		Seconds(0.6f);
		Assert.Equal("sway", c.anim.playingClipName);
		Assert.False(c.anim.IsPlaying("creep"));
	}
}
