/*
 * Registers itself with GameManager and routes settings actions: sound and voice toggles and
 * volume changes go to GameManager's stored values and to AudioManager. Pause and UnPause set the
 * flag read through GamePaused and turn input handling off or on.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	
	#region Variables
	bool pause;
	#endregion
	
	#region Unity Fucntion
	// Use this for initialization
	void Awake () {
		GameManager.Instance.LinkMe(this);
	}
	
	#endregion
	
	public void ToggleSound(){
		GameManager.Instance.GetObject<AudioManager>().ToggleSound();
	}
	public void ChangeVolume(string target, float value){
		// Only the targets music and voice are acted on; any other string changes nothing.
		if(target == "music"){
			GameManager.Instance.MusicVolume = value;
			GameManager.Instance.GetObject<AudioManager>().MusicVolumeChanged();
		}
		else if(target == "voice")
		{
			GameManager.Instance.VoiceVolume = value;
			GameManager.Instance.GetObject<AudioManager>().SoundVolumeChanged();
		}
	}
	public void Pause()
	{		
		pause = true;
		
		InputManager input = GameManager.Instance.GetObject(typeof(InputManager)) as InputManager;
		// Pausing here only stops InputManager's state updates; nothing else is halted.
		input.Disabled = true;
	}
	
	public void UnPause()
	{		
		pause = false;
		
		InputManager input = GameManager.Instance.GetObject(typeof(InputManager)) as InputManager;
		input.Disabled = false;
	}
	
	// newer methods for new setting panel and prefs
	public void ToggleSound( bool soundOn )
	{
		// Unlike the parameterless overload, this one stores the flag in GameManager before
		// AudioManager is told to toggle.
		if( soundOn )
		{
			GameManager.Instance.SoundOn = true;
		}
		else
		{
			GameManager.Instance.SoundOn = false;
		}
		GameManager.Instance.GetObject<AudioManager>().ToggleSound();
	}

	public void ToggleVoice( bool voiceOn )
	{
		if( voiceOn )
		{
			GameManager.Instance.VoiceOn = true;
		}
		else
		{
			GameManager.Instance.VoiceOn = false;
		}
		GameManager.Instance.GetObject<AudioManager>().ToggleVoice();
	}

    public void ToggleVoice()
    {
        GameManager.Instance.GetObject<AudioManager>().ToggleVoice();
    }
		
	public bool GamePaused
	{
		get{ return pause; }
	}
}
