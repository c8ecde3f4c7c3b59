using UnityEngine;
using Xunit;

public class GapTests : Level
{
	static AudioSource Source(string name, float volume)
	{
		AudioSource source = new GameObject(name).AddComponent<AudioSource>();
		source.clip = AudioClip.Create(name, 60f);
		source.volume = volume;
		return source;
	}

	[Fact]
	public void Job33_AudioManager_FadesPausesMutesAndSetsVolumes()
	{
		VoiceManager voice = Place(Make("voice")).AddComponent<VoiceManager>();
		SceneManager scene = Place(Make("scene")).AddComponent<SceneManager>();
		GameObject go = Make("audio");
		go.AddComponent<AudioSource>();
		AudioManager audio = go.AddComponent<AudioManager>();
		audio.music = Source("music", 0.8f);
		audio.ambient = Source("ambient", 0.5f);
		audio.cutScene = Source("cutscene", 0.6f);
		Place(go);
		audio.music.Play();
		Seconds(1f);
		Assert.InRange(audio.music.volume, 0.35f, 0.45f);
		Seconds(1.2f);
		Assert.Equal(0.8f, audio.music.volume, 2);

		voice.PlayVoice(AudioClip.Create("line", 10f));
		audio.SetPause(true);
		Assert.False(audio.music.isPlaying || voice.IsPlaying() || audio.ambient.isPlaying);
		audio.SetPause(false);
		Assert.True(audio.music.isPlaying && voice.IsPlaying());
		Assert.False(audio.ambient.isPlaying);

		GameManager.Instance.SoundOn = false;
		audio.ToggleSound();
		Assert.Equal(0f, AudioListener.volume);
		scene.ChangeVolume("music", 0.3f);
		scene.ChangeVolume("voice", 0.2f);
		Assert.Equal(0.3f, audio.music.volume);
		Assert.Equal(0.2f, voice.audio.volume);

		audio.FadeOutMusic();
		AudioClip theme = AudioClip.Create("theme", 30f);
		audio.FadeInCutsceneMusic(theme);
		Seconds(2.2f);
		Assert.False(audio.music.isPlaying);
		Assert.True(audio.cutScene.isPlaying);
		Assert.Equal(0.6f, audio.cutScene.volume, 2);
		audio.Resume();
		Seconds(2.2f);
		Assert.False(audio.cutScene.isPlaying);
		Assert.True(audio.music.isPlaying);
		Assert.Equal(0.3f, audio.music.volume, 2);
		audio.FadeOutMusic();
		Seconds(1f);
		audio.Resume();
		Seconds(2.2f);
		Assert.True(audio.music.isPlaying && audio.ambient.isPlaying);
		Assert.Equal(0.3f, audio.music.volume, 2);

		audio.PlayMusic(theme);
		audio.PlayClip(theme, true);
		Assert.Same(theme, audio.music.clip);
		Assert.True(go.audio.isPlaying && go.audio.loop);
	}

	[Fact]
	public void Job53_Flock_SpawnsInItsBoxAndSteersWithinSpeedBounds()
	{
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
			Assert.InRange(t.localPosition.x, -2f, 2f);
			Assert.InRange(t.localPosition.y, -1f, 1f);
			sum += t.localPosition;
		}
		Assert.Equal(sum / 5f, flock.flockCenter);

		Seconds(2f);
		foreach(Transform t in go.transform)
		{
			Assert.InRange(t.rigidbody.velocity.magnitude, 0.99f, 3.01f);
		}
		Assert.True(flock.flockVelocity.x > 0f);
		Vector3 toCenter = (flock.flockCenter + go.transform.position - watcher.transform.position).normalized;
		Assert.True(Vector3.Dot(toCenter, watcher.transform.forward) > 0.99f);
	}
}
