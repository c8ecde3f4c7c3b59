/*
 * Fades the alpha of every SpriteText, SimpleSprite and UIButton below this object with iTween.
 * Awake collects them and hides them, and StartCredit fades them from 0 to 1 after delayTime. When
 * fadeOut is set, the completion callback fades them back to 0 after visibleTime.
 */
using UnityEngine;

public class FadeCredits : MonoBehaviour {
	public float fadeTime = 2f;
	public float visibleTime = 4f;
	public float delayTime;
	public bool fadeOut = true;
	public bool autoStart = true;
	private float alpha;
	
	private SpriteText[] texts;
	private SimpleSprite[] sprites;
	private UIButton[] buttons;
	
	private void Awake()
	{
		texts = GetComponentsInChildren<SpriteText>();
		sprites = GetComponentsInChildren<SimpleSprite>();
		buttons = GetComponentsInChildren<UIButton>();
		
		SetAlpha(0f);
	}
	
	private void Start()
	{
		if(autoStart)
		{
			StartCredit();
		}
	}
	
	public void StartCredit()
	{
		Fade(0f, 1f, fadeTime, delayTime, fadeOut);
	}
	
	private void Fade(float from, float to, float time, float delay, bool reverse) {
		if(reverse)
		{
			// iTween calls SetAlpha and ReverseFade on this object by name, so renaming either
			// method breaks the fade.
			iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", time, "delay", delay, "onupdate", "SetAlpha", "oncomplete", "ReverseFade"));
		}
		else
		{
			iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", to, "time", time, "delay", delay, "onupdate", "SetAlpha"));
		}
	}
	
	private void SetAlpha(float alpha)
	{
		for(int i = 0 ; i < texts.Length ; i++)
		{
			// Color is a struct, so the changed copy only takes effect through SetColor.
			Color currColor = texts[i].Color;
			currColor.a = alpha;
			texts[i].SetColor(currColor);
		}
		
		for(int i = 0 ; i < sprites.Length ; i++)
		{
			Color currColor = sprites[i].Color;
			currColor.a = alpha;
			sprites[i].SetColor(currColor);
		}
		
		for(int i = 0 ; i < buttons.Length ; i++)
		{
			Color currColor = buttons[i].Color;
			currColor.a = alpha;
			buttons[i].SetColor(currColor);
		}
	}
	
	private void ReverseFade()
	{
		// Passing false ends the chain after one fade out.
		Fade(1f, 0f, fadeTime, visibleTime, false);
	}
}
