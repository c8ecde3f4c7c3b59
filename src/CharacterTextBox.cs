using UnityEngine;

/// <summary>
/// Required so the GetComponent call in Awake always finds a SpriteText.
/// </summary>
[RequireComponent(typeof(SpriteText))]
public class CharacterTextBox : MonoBehaviour
{

    private SpriteText spriteText;

    public Rect areaCharacterText;
    private TextBox textBox;

    // Use this for initialization
    void Awake()
    {
        spriteText = GetComponent<SpriteText>();


    }

    void Start()
    {
		
    }

    // Update is called once per frame
    void Update()
    {

    }

}
