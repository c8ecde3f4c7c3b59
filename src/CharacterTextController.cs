using UnityEngine;

public class CharacterTextController : MonoBehaviour {

    /// <summary>
    /// Unity creates MonoBehaviours itself, so setup belongs in Awake or Start, not here.
    /// </summary>
    public CharacterTextController()
    {
      
    }

	// Use this for initialization
	void Start () { 

	}

	// Update is called once per frame
	void Update () {
	
	}

 
}
