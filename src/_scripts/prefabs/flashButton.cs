/*
 * Blinks a UI button by swapping its image and its highlighted and pressed sprites between a base
 * pair and a flash pair every half second.
 */
using UnityEngine;
using UnityEngine.UI;

public class flashButton : MonoBehaviour {

	
	public Sprite baseColor;
	public Sprite baseColorDruk;
	public Sprite flashColor;
	public Sprite flashColorDruk;

	// Use this for initialization
	void Start () {
		setBase();
	}

	void setBase(){
		SpriteState spriteState = new SpriteState();
		spriteState.highlightedSprite = baseColorDruk;
		spriteState.pressedSprite = baseColorDruk;
		
		GetComponent<Image>().sprite = baseColor;
		GetComponent<Button>().spriteState = spriteState;

		// setBase and setFlash schedule each other by name, so the blinking keeps going once Start
		// calls setBase.
		Invoke("setFlash", 0.5f);
	}

	void setFlash(){
		SpriteState spriteState = new SpriteState();
		spriteState.highlightedSprite = flashColorDruk;
		spriteState.pressedSprite = flashColorDruk;
		
		GetComponent<Image>().sprite = flashColor;
		GetComponent<Button>().spriteState = spriteState;

		Invoke("setBase", 0.5f);
	}
}
