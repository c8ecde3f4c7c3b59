using UnityEngine;

/// <summary>
/// Draws a full-screen texture from OnGUI. currentAlpha moves toward targetAlpha at the rate set by
/// the last FadeIn or FadeOut call.
/// </summary>
public class CameraFade : MonoBehaviour
{
	public Texture2D fadeTexture;
    public bool startAsFadedOut = false;

	private float currentDuration;
	private float targetAlpha;
	private float alphaDifference;
	
	private Texture2D dummyTex;
	
	float savedDeltaTime = 0f;

	public float startAlpha = 1.0f;
	public float fadeDuration = 2.0f;
	public int guiDepth = -1000;
	public bool fadeIntoScene = true;
	public float stayBlackForDuration = 1.0f;

	private float currentAlpha = 1.0f;
	//gets set to -1 or 1 when the fade func gets called so we can define the direction the texture has to fade
	private int fadeDirection = -1;
	private GUIStyle backgroundStyle = new GUIStyle(); // Style for background texture
	private Color alphaColor;
	
	public void FadeIn(float duration, float to)
	{
		currentDuration = duration;
		targetAlpha = to;
		// alphaDifference is the distance to cover, clamped to 0..1. Fading from 1 to 0 over 2
		// seconds changes alpha by 0.5 per second.
		alphaDifference = Mathf.Clamp01(currentAlpha - targetAlpha);
		
		fadeDirection = -1;
	}
	
	public void FadeIn()
	{
		FadeIn(fadeDuration, 0f);
	}
	
	public void FadeIn(float duration)
	{
		FadeIn(duration, 0f);
	}
	
	public void FadeOut(float duration, float to)
	{
		currentDuration = duration;
		targetAlpha = to;
		// A target below the current alpha clamps the difference to 0, and OnGUI then leaves alpha
		// unchanged for this fade.
		alphaDifference = Mathf.Clamp01(targetAlpha - currentAlpha);
		
		fadeDirection = 1;
	}
	
	public void FadeOut()
	{
		FadeOut(fadeDuration, 1f);
	}
	
	public void FadeOut(float duration)
	{
		FadeOut(duration, 1f);
	}
	
	/// <summary>
	/// The static variants act on the CameraFade found on Camera.main, so one has to be attached
	/// there.
	/// </summary>
	public static void FadeInMain(float duration, float to)
	{
		GetInstance().FadeIn(duration, to);
	}
	
	public static void FadeInMain()
	{
		GetInstance().FadeIn();
	}
	
	public static void FadeInMain(float duration)
	{
		GetInstance().FadeIn(duration);
	}
	
	public static void FadeOutMain(float duration, float to)
	{
		GetInstance().FadeOut(duration, to);
	}
	
	public static void FadeOutMain()
	{
		GetInstance().FadeOut();
	}
	
	public static void FadeOutMain(float duration)
	{
		GetInstance().FadeOut(duration);
	}
	
	/// <summary>
	/// Finds the CameraFade script attached to the main camera. Logs an error if 
	/// the script can't be found.
	/// </summary>
	/// <returns>
	/// A <see cref="CameraFade"/>
	/// </returns>
	public static CameraFade GetInstance()
	{
	    CameraFade instance = Camera.main.GetComponent<CameraFade>();
	    if (instance == null)
	        Debug.LogError("No FadeInOut attached to the main camera.");
	    return instance;
	}

	// Executed when the script is started, even before the first frame
	public void Start()
	{
		// dummyTex is only the label content; the visible fill comes from fadeTexture through
		// backgroundStyle.
		dummyTex = new Texture2D(1, 1);
		dummyTex.SetPixel(0, 0, Color.clear);
		
		backgroundStyle.normal.background = fadeTexture;

        //Setting start Alpha
        currentAlpha = startAlpha;
		
		if (fadeIntoScene)
			FadeIn();
	}

	// Executed for each GUI event, after Update; time and alpha step only on the one repaint event per frame
	public void OnGUI()
	{
		// This total only grows, so the stayBlackForDuration hold delays only fade-ins that start
		// early in the object's life.
		if(Event.current.type == EventType.Repaint)
			savedDeltaTime += Time.deltaTime;
		
		if(Event.current.type == EventType.Repaint && ((fadeDirection == -1 && currentAlpha > targetAlpha && stayBlackForDuration <= savedDeltaTime) || (fadeDirection == 1 && currentAlpha < targetAlpha)))
		{
			// Each step scales with frame time: a difference of 1, a duration of 2 and a 0.02 s
			// frame change alpha by 0.01.
			currentAlpha += fadeDirection * alphaDifference * (Time.deltaTime / currentDuration);
			currentAlpha = Mathf.Clamp01(currentAlpha);
		}

		if(currentAlpha > 0) // Only run alpha manipulation when the fader texture is visible
		{
			alphaColor.a = currentAlpha; // Save current background texture alpha value
			GUI.color = alphaColor; // Set GUI color to background texture alpha color
			GUI.depth = guiDepth; // Bump background texture to front of draw order
			// Draw a transparent texture over the whole viewing area. As the alpha
			// is adjusted via the fadeDirection, the texture will appear to fade in or out.
			GUI.Label(new Rect(-10, -10, Screen.width + 20, Screen.height + 20), dummyTex, backgroundStyle);
		}
	}
}
