/*
 * Shows a '#'-separated script one line per NextText call: each line yields a speaker name and a
 * key; the text for them comes from GameManager, a matching voice clip is played, and the speaker
 * picks the text and icon layout. The panel on this object transitions in at Start; HideTextbox
 * transitions it out, and the object destroys itself when that finishes.
 */
using UnityEngine;

public class TextBox : MonoBehaviour {
	
	[HideInInspector]
	public Direction currentDirection;
	public enum Direction
	{
		Left,Right,Center
	}
	
	public Rect frame;
	public bool useCustomPosition;
	public Vector3 customPosition;
	
	private Rect area;
	private SpriteText spriteText;
	
	private string[] lines;
	private int currentLine = 0;
	
	private Transform parentHolder;
	private bool parentSet = false;
	
	public GameObject textIconPosition;
	private PackedSprite speakerIcon;
	
	public SpriteText iconName;
	public SpriteText mainText;

    private UIPanel panel;

    public float voiceLength = 0;

    private HogworldTextboxController controller; 
	
	// Use this for initialization
	void Start () {
        panel = GetComponent<UIPanel>();
        if (panel != null)
            panel.StartTransition(UIPanel.SHOW_MODE.FROM_CURRENT);

		controller = GameManager.Instance.GetObject<HogworldTextboxController>();
	}
	
	public void SetDirection(Direction direction)
	{
		currentDirection = direction;
		switch(direction)
		{
			case Direction.Left:
				// For Left, text moves toward the right edge and the icon slot toward the left;
				// frame.width 10 and maxWidth 6 put the text at 5-3=2 and the icon at -5+2=-3.
				mainText.transform.localPosition = new Vector3((frame.width/2)-(mainText.maxWidth/2),mainText.transform.localPosition.y,mainText.transform.localPosition.z);
				textIconPosition.transform.localPosition = new Vector3((-frame.width/2)+((frame.width-mainText.maxWidth)/2),textIconPosition.transform.localPosition.y,textIconPosition.transform.localPosition.z);
				
				textIconPosition.gameObject.SetActiveRecursively(true);
			break;
			case Direction.Right:
				// Mirror of Left: the same numbers give text at -2 and icon at 3.
				mainText.transform.localPosition = new Vector3((-frame.width/2)+(mainText.maxWidth/2),mainText.transform.localPosition.y,mainText.transform.localPosition.z);
				textIconPosition.transform.localPosition = new Vector3((frame.width/2)-((frame.width-mainText.maxWidth)/2),textIconPosition.transform.localPosition.y,textIconPosition.transform.localPosition.z);
				
				textIconPosition.gameObject.SetActiveRecursively(true);
			break;
			case Direction.Center:
				mainText.transform.localPosition = new Vector3(frame.x,mainText.transform.localPosition.y,mainText.transform.localPosition.z);
				textIconPosition.gameObject.SetActiveRecursively(false);
			break;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(new Vector3(transform.position.x + frame.x,
								transform.position.y+frame.y,transform.position.z),
								new Vector3(frame.width,frame.height,1));
	}
	
	public void Init(int characterSize)
	{
		var textObject = new GameObject("Text");
		textObject.transform.parent = transform;

		spriteText = textObject.AddComponent<SpriteText>();
		// Text wraps 5 units narrower than the area, so SetArea must be called before Init, else
		// the width comes from an empty Rect.
		spriteText.maxWidth = area.width-5;
		spriteText.SetLineSpacing(0.8f);
		
		textObject.transform.position += new Vector3(0,area.height,0);
		gameObject.layer = LayerMask.NameToLayer("GUI");

        spriteText.gameObject.layer = gameObject.layer;

		spriteText.SetCharacterSize(characterSize);
	}
	
	public void SetArea(Rect rec)
	{
		area = rec;
	}
	
	public Rect GetArea()
	{
		return area;
	}
	
	public Vector3 GetCustomPosition()
	{
		return customPosition;
	}
	
	public void SetText(string text)
	{
		
		char[] separator = {'#'};
		lines = text.Split(separator,System.StringSplitOptions.RemoveEmptyEntries);
		// Starting at -1 makes NextText's increment land on the first line.
		currentLine = -1;
		NextText();
	}
	
	public void SetFrameVisibility(bool visible)
	{
		if(renderer != null)
		{
			renderer.enabled = visible;
		}
	}
	
	public void ShowText(string text)
	{
		SetText(text);
	}
	
	public void HideTextbox()
	{
        if (panel != null)
        {
            panel.AddTempTransitionDelegate(TransitionDone);
            panel.StartTransition(UIPanel.SHOW_MODE.TO_LAST_MESSAGE);
        }

        // The voice stops even without a panel, though the object is then never destroyed.
        GameManager.Instance.GetObject<VoiceManager>().StopVoice();
	}

    void TransitionDone(UIPanelBase panel, EZTransition transition)
    {
        Destroy(gameObject);
    }
	
	public bool NextText()
	{
		// Returns false after showing a line and true once the lines run out; SetText must have
		// filled lines first.
		currentLine++;
		if(currentLine < lines.Length)
		{
			// Expects "<prefix> <name>: <key>": for "1 Gnart: 12" the first space is at 1 and the
			// colon at 7, so the name is "Gnart" and the key, taken from two past the colon with
			// spaces removed, is "12".
			var first = lines[currentLine].IndexOf(" ");
			var nextIndex = lines[currentLine].IndexOf(":");
			
			var characterName = lines[currentLine].Substring(first+1,nextIndex-(first+1));
			
			// Line breaks become spaces here, so the space removal below strips them from the key
			// too.
			lines[currentLine] = lines[currentLine].Replace('\n',' ');
			lines[currentLine] = lines[currentLine].Replace('\r',' ');

			var keyNumber = lines[currentLine].Substring(nextIndex+2).Replace(" ",string.Empty);
			mainText.Text = GameManager.Instance.GetMainText(keyNumber, characterName.ToLower());

			// Keys are padded to three digits, so key "7" loads clip 007; a missing clip gives
			// null and a voiceLength of 0.
			AudioClip voiceClip = Resources.Load("Audio/Voice/" + GameManager.Instance.voiceLanguage + "/" + characterName.ToLower() + "/" + keyNumber.PadLeft(3,'0'), typeof(AudioClip)) as AudioClip;

			GameManager.Instance.GetObject<VoiceManager>().PlayVoice(voiceClip);

            if (voiceClip != null)
            {
                voiceLength = voiceClip.length;
            }
            else
            {
                voiceLength = 0;
            }

            // Only the shown name is swapped for "NO"; the text lookup and voice path above
            // already used the original name.
            if (GameManager.Instance.language == "NO")
            {
                if (characterName.ToLower() == "dentist")
                {
                    characterName = "tannlegen";
                }
                else if (characterName.ToLower() == "hedgehog")
                {
                    characterName = "pinnsvinet";
                }
                else if (characterName.ToLower() == "janitor")
                {
                    characterName = "portvakten";
                }
            }
			
			iconName.Text = characterName.ToUpper();
			
			// Gnart speaks from the left, the narrator centered without an icon, everyone else
			// from the right.
			if(characterName.ToLower() == "gnart")
			{
				SetDirection(Direction.Left);
			}
			else if(characterName.ToLower() == "narrator")
			{
				SetDirection(Direction.Center);
			}
			else
			{
				SetDirection(Direction.Right);
			}
		}
		else
		{
			return true;
		}
		return false;
	}
	
	public void SetSpeaker(PackedSprite ps)
	{
		// The old icon is destroyed first, so passing null simply removes it.
		if(speakerIcon != null)
		{
			Destroy(speakerIcon.gameObject);
		}
		
		if(ps != null)
		{
			ps.transform.parent = textIconPosition.transform;
			ps.transform.localPosition = Vector3.zero;
			ps.transform.localScale = Vector3.one;
			speakerIcon = ps;
		}
	}
}
