/*
 * A lazily created singleton, not a MonoBehaviour, that holds game-wide state: the scene-name
 * table, a registry of the current level's managers keyed by type, the persisted sound and voice
 * flags, and localized text. Scene loads always go through the preloader scene, and the target
 * name is exposed through SceneToLoad. Text comes from a CSV asset parsed once. Its header row
 * picks the columns, and all rows are then copied into parallel arrays that are searched by key.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager 
{
	public enum Scenes
    {
        Valley_Intro,
		Bathroom,
		Valley_after,
		Well,
		Cavern,
		Minecart,
		Forest,
		Swamp,
		Underwater,
		Dockside,
		Pier,
		Dentist_Alley,
		Dentist_Alley2,
		Dentist_Office,
		Final_Alley,
		Birthday,
    }
	/// <summary>
	/// Maps each Scenes value to its Unity scene name; every enum value has an entry, so lookups in
	/// LoadScene and GetSceneName find a name.
	/// </summary>
	private Dictionary<Scenes, string> sceneNames;
	string scenePreLoader;
    string sceneMenu;
    string sceneToLoad;
	
	private string appID = "HogWorld";
	public Scenes sceneToLoadEnum;
	public string language = "EN";
	public string voiceLanguage = "EN";
	
	/// <summary>
	/// Holds one component per exact runtime type; a second LinkMe for the same type replaces the
	/// first, so the latest registration wins.
	/// </summary>
	Dictionary<System.Type, MonoBehaviour> levelObjects = new Dictionary<System.Type, MonoBehaviour>();
	
	private float musicVolume;
	private float voiceVolume;
	
	private bool soundOn;
	private bool voiceOn;

	private bool hasTextContent;
	private IEnumerable<IList<string>> content;
	private string[] keyNames;
	private int keyNamesIndex = 0;
	private string[] keyNumbers;
	private int keyNumberIndex = 0;
	private string[] languageTexts;
	private int languageIndex;
	private string[] voiceTexts;
	private int voiceIndex;
	
	public GameManager()
	{
		// The PlayerPrefs flags are read before the scene table is built.
		LoadSettings();
		
		BuildManagers();
		OrganizeScenes();
	}
	
	static GameManager instance = null;
	
	void OrganizeScenes()
	{
		scenePreLoader = "PreLoader";
		sceneMenu = "Menu";
		sceneNames = new Dictionary<Scenes, string>();
		
		sceneNames.Add(Scenes.Valley_Intro, "Valley intro");
		sceneNames.Add(Scenes.Bathroom, "Bathroom");
		sceneNames.Add(Scenes.Valley_after, "Valley after bathroom");
		sceneNames.Add(Scenes.Well, "Well");
		sceneNames.Add(Scenes.Cavern, "Cave");
		sceneNames.Add(Scenes.Minecart, "cartMiniGame");
		sceneNames.Add(Scenes.Forest, "Forest");
		sceneNames.Add(Scenes.Swamp, "Swampscene");
		sceneNames.Add(Scenes.Underwater, "Underwater");
		sceneNames.Add(Scenes.Dockside, "Dockside");
		sceneNames.Add(Scenes.Pier, "Pier");
		sceneNames.Add(Scenes.Dentist_Alley, "Dentist Alley");
		sceneNames.Add(Scenes.Dentist_Alley2, "Dentist Alley 2");
		sceneNames.Add(Scenes.Dentist_Office, "Dentist Office");
		sceneNames.Add(Scenes.Final_Alley, "FinalScene");
		sceneNames.Add(Scenes.Birthday, "Birthday");
	}
	
	void BuildManagers()
	{
		
	}
	
	public void LoadMenu()
	{	
		// Only the name changes here; sceneToLoadEnum keeps its last value.
		this.sceneToLoad = sceneMenu;
		Application.LoadLevel(scenePreLoader);
	}
	
	public void LoadScene(Scenes sceneId)
	{		
		this.sceneToLoadEnum = sceneId;
		this.sceneToLoad = sceneNames[sceneId];
		Application.LoadLevel(scenePreLoader);
	}
	
	public string GetSceneName(Scenes sceneId)
	{
		return sceneNames[sceneId];
	}
	
	public string SceneToLoad
	{
		get{return sceneToLoad;}
	}
	
	public void LinkMe(MonoBehaviour obj)
	{
		// Keyed by GetType, so a lookup through a base class does not find a derived component.
		levelObjects[obj.GetType()] = obj;
	}
	
	public MonoBehaviour GetObject(System.Type type)
	{
		MonoBehaviour result = null;
		// A missing type throws KeyNotFoundException, which is caught so that callers get null.
		try
		{
			result = levelObjects[type];
		}
		catch
		{
			result = null;
		}
		return result;
	}
	
	public T GetObject<T>() where T : MonoBehaviour
	{
		T gmObj = null;
		try
		{
			gmObj = (levelObjects[typeof(T)]) as T;
		}
		catch
		{
			gmObj = null;
		}
		return gmObj;
	}
	
	public void LoadSettings()
	{
		// Absent keys default to 1, so sound and voice start on; any nonzero stored value reads as
		// on.
		soundOn 	= IntToBool(PlayerPrefs.GetInt("sound", 1));
		voiceOn 	= IntToBool(PlayerPrefs.GetInt("voice", 1));
	}
	
	public void SaveSettings()
	{
		// Only these two flags persist; MusicVolume and VoiceVolume live only in memory.
		PlayerPrefs.SetInt("sound", BoolToInt(soundOn));
		PlayerPrefs.SetInt("voice", BoolToInt(voiceOn));
	}

	public float MusicVolume
	{
		get{return this.musicVolume;}
		set{this.musicVolume = value;}
	}
	
	public float VoiceVolume
	{
		get{return this.voiceVolume;}
		set{this.voiceVolume = value;}
	}
	
	public bool SoundOn
	{
		get{return this.soundOn;}
		set{soundOn = value;}
	}
	
	public bool VoiceOn
	{
		get{return this.voiceOn;}
		set{voiceOn = value;}
	}

	public static GameManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GameManager();
			}
			return instance;
		}
	}
	
	public void SetTextContent(TextAsset mainText)
	{
		// Only the first non-null asset is parsed; later calls are ignored, even after language
		// changes.
		if(!hasTextContent && mainText != null)
		{
			hasTextContent = true;
			
			TextReader text = new StringReader(mainText.text);
			content  = CSV.FromReader (text);
			GetIndex (language);
			SetTexts();
		}
	}
	
	public string GetMainText(string keyNumber, string keyName)
	{
		string answer = string.Empty;
		for(int i = 0; i < keyNames.Length; i++)
		{
			// Stored names are lowercased before comparing, so keyName must arrive in lower case,
			// while keyNumber must match exactly; with no match the empty string is returned.
			if(keyName == keyNames[i].ToLower() && keyNumber == keyNumbers[i])
			{
				answer = languageTexts[i];	
				break;
			}
		}
		return answer;
	}
	
	public string GetVoice(string keyNumber, string keyName)
	{
		string answer = string.Empty;
		for(int i = 0; i < keyNames.Length; i++)
		{
			if(keyName == keyNames[i].ToLower() && keyNumber == keyNumbers[i])
			{
				answer = voiceTexts[i];	
				break;
			}
		}
		return answer;
	}
	
	void GetIndex(string key)
	{
		// The first CSV row is taken as the header.
		List<string> firstLine = null;
		foreach (List<string> line in content)
		{
			firstLine = line;
			break;
		}
		// Example: a header of KEYNAME, KEYNUMBER, EN, EN_AUDIO with key EN gives keyNamesIndex 0,
		// keyNumberIndex 1, languageIndex 2 and voiceIndex 3; a name absent from the header leaves
		// that index unchanged.
		for (int i = 0; i < firstLine.Count; i++)
		{
			if (firstLine[i] == key)
			{
				languageIndex = i;
			}
			if (firstLine [i] == key + "_AUDIO")
			{
				voiceIndex = i;
			}
			if(firstLine [i] == "KEYNAME")
			{
				keyNamesIndex = i;
			}
			if(firstLine [i] == "KEYNUMBER")
			{
				keyNumberIndex = i;
			}
		}
	}
	
	void SetTexts()
	{
		ArrayList tempLanguage = new ArrayList ();
		ArrayList tempVoice = new ArrayList ();
		ArrayList tempKeyNames = new ArrayList ();
		ArrayList tempKeyNumbers = new ArrayList ();
		// The header row is copied too, so index i refers to CSV row i in all four arrays.
		foreach (IList<string> line in content)
		{
			tempLanguage.Add (line [languageIndex]);
			tempVoice.Add (line [voiceIndex]);
			tempKeyNames.Add(line [keyNamesIndex]);
			tempKeyNumbers.Add(line[keyNumberIndex]);
		}
		languageTexts = (string[])tempLanguage.ToArray (typeof(string));
		voiceTexts = (string[])tempVoice.ToArray (typeof(string));
		keyNumbers = (string[])tempKeyNumbers.ToArray (typeof(string));
		keyNames = (string[])tempKeyNames.ToArray (typeof(string));
	}

	int BoolToInt(bool value)
	{
		if(value)
		{
			return 1;
		}
		return 0;
	}
	
	bool IntToBool(int value)
	{
		if(value == 0)
		{
			return false;
		}
		return true;
	}
}
