using UnityEngine;

/// <summary>
/// Packs a textbox into a component for activation via a BaseTrigger.
/// </summary>
public class TextboxTrigger : BaseTrigger
{
	#region Public members

	/// <summary>
	/// The entry file
	/// </summary>
	public TextAsset textAsset;

	/// <summary>
	/// If this is a large text file there may be several sections in the text file, this specifies which one to use
	/// </summary>
	public int textIndex;
	
	/// <summary>
	/// When set, indexes are used in order, one per trigger, and overwrite textIndex.
	/// </summary>
	public bool multipleTexts;
	
	public int[] indexes;
	
	private int currentIndex;

	public Rect size;
	public int characterSize;
	public bool closeCloseUp;
	
	public BaseTrigger[] triggerAtEndOfTextbox;
	
	public bool autoTextbox;
	public float timer;
	
	#endregion
	
	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="TextboxTrigger"/> class.
	/// </summary>
	public TextboxTrigger()
	{
	}
	#endregion
	#region BaseTrigger implements

	protected override void Do()
	{
		if(multipleTexts)
		{
			textIndex = indexes[currentIndex];
			
			currentIndex ++;
			
			// Wraps: indexes {2, 5} show 2, 5, 2, and so on.
			if(currentIndex == indexes.Length)
			{
				currentIndex = 0;
			}
		}
		
		print ("index: " + textIndex);
		
		TextBox text;
		
		// size is only passed when both width and height are non-zero.
		if(size.width != 0 && size.height != 0)
		{
			text = (GameManager.Instance.GetObject(typeof(HogworldTextboxController)) 
				as HogworldTextboxController).ActivateText(textAsset, textIndex, size, this);
		}
		else
		{
			text = (GameManager.Instance.GetObject(typeof(HogworldTextboxController)) 
				as HogworldTextboxController).ActivateText(textAsset, textIndex, this);
		}
		
		// The textbox is parented to this trigger, so it moves with it.
		text.transform.parent = transform;
	}

	#endregion	
	#region TextboxTrigger Methods

	/// <summary>
	/// Invokes trigger event on a collection of BaseTriggers once the text has finished.
	/// </summary>
	public void TextFinished()
	{
		// Targets only fire if their activationType is OTHER.
		foreach(BaseTrigger trigger in triggerAtEndOfTextbox)
		{
			trigger.OutsideTrigger();
		}
	}
	#endregion
}
