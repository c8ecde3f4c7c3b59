/*
 * Shows dialogue text boxes for text triggers and animates the character named in the box.
 * ActivateText fills a TextBox with a numbered section of a text asset. The box then advances on a
 * timer, or it waits firstContinueDelay before NextText may page on. After the last page the box
 * hides, the trigger is told it finished, and a close-up may end. The current box, trigger and
 * speaker are kept in fields, so each activation replaces the dialogue shown before.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HogworldTextboxController : TextboxController
{
    /// <summary>
    /// Each value's position indexes speakerPrefabs, so both must keep the same order.
    /// </summary>
    private enum Speakers
    {
        GNART,
        MILLIE,
        BIBI,
		JANITOR,
		GODA,
		HEDGEHOG,
		DENTIST,
		STATUE,
		FLAGGER
    }


    public PackedSprite[] speakerPrefabs;
    public TextBox textBoxPrefab;
    private TextBox currentTextbox;

    private TextboxTrigger currentTrigger;

    public Rect standardTextbox;

    private bool textboxActive = false;

    public Camera guiCamera; 

    public float firstContinueDelay = 1.5f;

    public TextAsset mainText;

    public bool canContinue = false;
 
    Dictionary<string, TextAsset> textNames=new Dictionary<string, TextAsset>();

    private TextAsset[] texts;



    public GameObject[] charactersTalking;
    public AnimationClip[]
		talkAnimations;
    private string currentSpeaker;

    private string actualSpeaker;
    private int currentSpeakerIndex = -1;

    void Awake()
    {
        GameManager.Instance.LinkMe(this);

    }

    // Use this for initialization
    void Start()
    {
        if (mainSkin != null)
        {
            Init();
        }

        textboxActive = false;

        GameManager.Instance.SetTextContent(mainText);
    }

    public TextBox ActivateText(TextAsset textAsset, int textIndex, TextboxTrigger trigger)
    {
        return ActivateText(textAsset, textIndex, standardTextbox, trigger);
    }

    /// <summary>
    /// Hiding a shown box first stops its auto-advance and clears currentTextbox, so in that case a
    /// fresh box is built at newTextbox's position.
    /// </summary>
    public TextBox ActivateText(TextAsset textAsset, int textIndex, Rect newTextbox, TextboxTrigger trigger)
    {
        if (textboxActive)
        {
            HideTextbox();
        }

        currentTrigger = trigger;

        if (!currentTextbox)
        {
            CreateNewTextbox(newTextbox);
            ShowTextbox(textAsset, textIndex);
        }
        else if (newTextbox == currentTextbox.GetArea())
        {
            ShowTextbox(textAsset, textIndex);
        }
        // Auto boxes may page at once and advance on a timer. Others tell InputManager text is
        // active, start GnartController talking if one exists, and wait firstContinueDelay before
        // paging is allowed.
        if (trigger.autoTextbox)
        {
            canContinue = true;
            // It is started by name so that HideTextbox can stop it with StopCoroutine(string).
            StartCoroutine("StartAutoText", trigger.timer);

        }
        else
        {
            GameManager.Instance.GetObject<InputManager>().TextActivated();

			GnartController gnart = GameManager.Instance.GetObject<GnartController>();
			if(gnart != null)
				gnart.Talk();
			
            canContinue = false;
            StartCoroutine(FirstNextPageDelay());
        }

        return currentTextbox;
    }

    public void ShowTextbox(TextAsset textAsset, int textIndex)
    {
        textboxActive = true;

        string text = GetText(textAsset, textIndex);

        currentTextbox.ShowText(text);
        currentTextbox.SetSpeaker(GetSpeaker(currentTextbox.iconName.Text));
        currentTextbox.SetArea(new Rect(0, 0, 0, 0));
    }

    /// <summary>
    /// Returns null for "narrator" in any case. Otherwise it removes spaces and upper-cases the
    /// name, so "Flagger" becomes FLAGGER and picks speakerPrefabs[8]. It then returns a new
    /// instance of that prefab and starts the talk animation. A name matching no value makes
    /// Enum.Parse throw.
    /// </summary>
    PackedSprite GetSpeaker(string iconName)
    {
        if (iconName.ToLower() != "narrator")
        {
            // With the Norwegian language, three Norwegian names are swapped for the English ones
            // before parsing.
            if (GameManager.Instance.language == "NO")
            {
                // Norwegian namings
                if(iconName.ToLower() == "tannlegen")
                    iconName = "dentist";
				if(iconName.ToLower() == "pinnsvinet")
		            iconName = "hedgehog";
				if(iconName.ToLower() == "portvakten")
					iconName = "janitor";
            }
			Speakers speaker = (Speakers)Enum.Parse(typeof(Speakers), iconName.ToUpper().Replace(" ", string.Empty));

			SetTalkAnimation(iconName);
			
            return Instantiate(speakerPrefabs[(int)speaker]) as PackedSprite;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Does nothing if this speaker is already talking. Otherwise it stops the current speaker and
    /// starts the first charactersTalking entry whose lower-cased name matches. With no match,
    /// nobody talks and currentSpeakerIndex stays -1.
    /// </summary>
    void SetTalkAnimation(string speaker)
    {
        // currentSpeaker is stored lower-cased, so the name is compared lower-cased.
        if (speaker.ToLower() != currentSpeaker)
        {
            StopTalking();

            currentSpeaker = speaker.ToLower();

            for (int i = 0; i < charactersTalking.Length; i++)
            {
                if (currentSpeaker == charactersTalking[i].name.ToLower())
                {
                    ActivateTalking(i);
                    break;
                }
            }
        }
    }

    void ActivateTalking(int newIndex)
    {
        currentSpeakerIndex = newIndex;
        if (talkAnimations[currentSpeakerIndex] != null)
        {
            // The clip loops on layer 10 in blend mode and fades in through Animation.Blend, so it
            // mixes with the character's other animations.
            charactersTalking[currentSpeakerIndex].animation[talkAnimations[currentSpeakerIndex].name].layer = 10;
            charactersTalking[currentSpeakerIndex].animation[talkAnimations[currentSpeakerIndex].name].blendMode = AnimationBlendMode.Blend;
            charactersTalking[currentSpeakerIndex].animation[talkAnimations[currentSpeakerIndex].name].wrapMode = WrapMode.Loop;
            charactersTalking[currentSpeakerIndex].animation[talkAnimations[currentSpeakerIndex].name].enabled = true;
            charactersTalking[currentSpeakerIndex].animation[talkAnimations[currentSpeakerIndex].name].weight = 0.25f;
            charactersTalking[currentSpeakerIndex].animation.Blend(talkAnimations[currentSpeakerIndex].name);
        }
    }

    /// <summary>
    /// Clearing currentSpeaker makes the next SetTalkAnimation restart an animation, even for the
    /// same name.
    /// </summary>
    void StopTalking()
    {
        currentSpeaker = "";
        if (currentSpeakerIndex != -1)
        {
            charactersTalking[currentSpeakerIndex].animation.Stop(talkAnimations[currentSpeakerIndex].name);
        }
        currentSpeakerIndex = -1;
    }




    /// <summary>
    /// An index below 1 returns the whole text. Otherwise it returns from "#n" up to one character
    /// before "#n+1", or to the end. With "#1 Hi\n#2 Yo", index 1 gives start 0 and end 6, so
    /// Substring(0, 5) is "#1 Hi". The marker stays in the result.
    /// </summary>
    public string GetText(TextAsset textAsset, int textIndex)
    {
        if (textIndex < 1)
        {
            return textAsset.text;
        }
        else
        {
            int start = textAsset.text.IndexOf("#" + textIndex);
            int end = textAsset.text.IndexOf("#" + (textIndex + 1));

            if (end > 0)
            {
                return textAsset.text.Substring(start, end - start - 1);
            }
            else
            {

                return textAsset.text.Substring(start);
            }

        }
    }

    /// <summary>
    /// Needs a current box. It stops auto-advance, hides the box, drops the reference and tells
    /// InputManager the text ended.
    /// </summary>
    public void HideTextbox()
    {
        StopCoroutine("StartAutoText");
        textboxActive = false;
        currentTextbox.HideTextbox();
        currentTextbox = null;
        GameManager.Instance.GetObject<InputManager>().TextEnded();

    }

    public IEnumerator FirstNextPageDelay()
    {
        yield return new WaitForSeconds(firstContinueDelay);
        canContinue = true;

    }

    /// <summary>
    /// Waits the box's voice length when it is non-zero, else time, and repeats until NextText
    /// closes the dialogue.
    /// </summary>
    public IEnumerator StartAutoText(float time)
    {
        do
        {
            if (currentTextbox.voiceLength != 0)
                yield return new WaitForSeconds(currentTextbox.voiceLength);
            else
                yield return new WaitForSeconds(time);
        }
        while (!NextText());
    }

    /// <summary>
    /// Does nothing while canContinue is false. A true result from currentTextbox.NextText is taken
    /// as the end: talking stops, Gnart stops too unless the box was automatic, and the box hides.
    /// This method then returns true.
    /// </summary>
    public bool NextText()
    {
        if (canContinue)
        {
            if (currentTextbox.NextText())
            {

                StopTalking();

                if (!currentTrigger.autoTextbox)
                {
                    GnartController gnart = GameManager.Instance.GetObject(typeof(GnartController)) as GnartController;
                    if (gnart != null)
                        gnart.StopTalking();
                }
				
                HideTextbox();
                currentTrigger.TextFinished();
                if (currentTrigger.closeCloseUp)
                {
                    GameManager.Instance.GetObject<CloseUpController>().EndCloseUp();

                }

                return true;
            }
            else
            {
                // Another page is showing, so the speaker is looked up again from its icon text.
                currentTextbox.SetSpeaker(GetSpeaker(currentTextbox.iconName.Text));

                return false;
            }
        }


        return false;
    }

    private TextBox CreateNewTextbox(Rect newTextbox)
    {
        if (currentTextbox != null)
        {
            Destroy(currentTextbox.gameObject);
            currentTextbox = null;
        }

        currentTextbox = Instantiate(textBoxPrefab, guiCamera.transform.position + new Vector3(0, 0, 150), Quaternion.identity) as TextBox;

        if (currentTextbox.useCustomPosition == true)
        {
            // Layout coordinates map to world units as if the screen were 1024 by 768. For
            // example, orthographicSize 384 with aspect 4/3 makes x 100 move 100 units.
            currentTextbox.transform.position += new Vector3(currentTextbox.GetCustomPosition().x * (guiCamera.orthographicSize * guiCamera.aspect / 512f), currentTextbox.GetCustomPosition().y * (guiCamera.orthographicSize / 384f), 0);
        }
        else
        {
            currentTextbox.transform.position += new Vector3(standardTextbox.x / (512f / (guiCamera.orthographicSize * guiCamera.aspect)), standardTextbox.y / (384f / (guiCamera.orthographicSize)), 0);
        }

        return currentTextbox;
    }

    // Set up the dictionary for named texts
    void SetDictionary()
    {
        char[] delimiters = { '\n' };
        foreach (TextAsset asset in texts)
        {
            int returnIndex = asset.text.IndexOf('\n');
            string name = asset.text.Split(delimiters, 1)[0].Substring(0, returnIndex - 1);
            textNames.Add(name, asset);

        }
    }

 
}
