/*
 * Links two toggle buttons to the sound and voice settings. Init sets their states from saved
 * values, and later presses switch the SceneManager setting and save it. UP means on, and DOWN
 * means off.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour
{
	public UIStateToggleBtn soundCheckbox;
	public UIStateToggleBtn voiceCheckbox;
	
	private bool initialized;

	void Awake()
	{
		soundCheckbox.SetValueChangedDelegate(SoundTogglePressed);
		voiceCheckbox.SetValueChangedDelegate(VoiceTogglePressed);
	}
	
	public void Init(bool soundOn, bool voiceOn)
	{
		int state = soundOn ? (int) UI3DButtonState.UP : (int) UI3DButtonState.DOWN;
		soundCheckbox.SetToggleState(state);
		state = voiceOn ? (int) UI3DButtonState.UP : (int) UI3DButtonState.DOWN;
		voiceCheckbox.SetToggleState(state);
		initialized = true;
	}
	
	private void SoundTogglePressed(IUIObject obj)
	{
		// Presses are ignored until Init has finished, including any change events raised while
		// Init sets the states.
		if(initialized)
		{
			SceneManager sceneManager = GameManager.Instance.GetObject(typeof(SceneManager)) as SceneManager;
			if(soundCheckbox.StateNum == (int) UI3DButtonState.UP)	
			{
				sceneManager.ToggleSound(true);
			}
			else
			{
				sceneManager.ToggleSound(false);
			}
			GameManager.Instance.SaveSettings();
		}
	}
	
	private void VoiceTogglePressed(IUIObject obj)
	{
		if(initialized)
		{
			SceneManager sceneManager = GameManager.Instance.GetObject(typeof(SceneManager)) as SceneManager;
			if(voiceCheckbox.StateNum == (int) UI3DButtonState.UP)	
			{
				sceneManager.ToggleVoice(true);
			}
			else
			{
				sceneManager.ToggleVoice(false);
			}
			GameManager.Instance.SaveSettings();
		}
	}
}
