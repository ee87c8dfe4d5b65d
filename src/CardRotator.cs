/*
 * Flips one card around its y axis as a coroutine. At the halfway point it swaps which of the
 * front, back and letter sprites are visible. The static isRotates flag lets only one card open at
 * a time. When an opening flip ends, the card reports itself to its CardGameController, and the
 * controller either keeps it open or calls Turn to flip it back.
 */
using System.Collections;
using UnityEngine;

public class CardRotator : MonoBehaviour {
	[SerializeField] private Transform front;
	[SerializeField] private Transform back;
	[SerializeField] private Transform letter;
	private UISprite spriteFront;
	private UISprite spriteBack;
	private UISprite spriteLetter;
	[SerializeField] private float from;
	[SerializeField] private float to = 180;
	[SerializeField] private float duration = 1.0f;
	private bool forward = true;
    private string text;
    private bool turning;

	public CardGameController GameCardController { get; set; }
	/// <summary>
	/// Shared by every card: set while any card is opening, which blocks Rotate on all others.
	/// </summary>
	private static bool isRotates;

	private bool isOppened;
	public bool IsOpened {
		get { return isOppened; }
		set { 
			isOppened = value;
			if (value) {
				PlayParticle ();
			} 
		}
	}

	void Awake () {
		IsOpened = false;
		isRotates = false;
		spriteFront = front.GetComponent<UISprite>();
		spriteBack = back.GetComponent<UISprite>();
		spriteLetter = letter.GetComponent<UISprite>();
	}

	public void PlayParticle ()
	{
		setActive (false);
	}

	/// <summary>
	/// Opens a face-down card only if no card is opening, this card is not matched and it is not
	/// already flipping.
	/// </summary>
	public void Rotate ()
	{
        if (!isRotates && !IsOpened && !turning && forward)
        {
			forward = false;
			isRotates = true;
            turning = true;
			StartCoroutine(ChangeDepth(true));
			GameCardController.PlaySound();
		}
	}
    /// <summary>
    /// Flips the card back face down without touching isRotates, so closing cards never block other
    /// cards from opening.
    /// </summary>
    public void Turn()
    {
        if (turning)
        {
            return;
        }
        StartCoroutine(ChangeDepth (false));
        turning = true;
        forward = true;
    }
	public void SetText(string text)
	{
		this.text = text;
	}

	public void SetAtlas(UIAtlas atlas, string spriteName)
	{
		if (atlas != null) {
			spriteLetter.atlas = atlas;
			spriteLetter.spriteName = spriteName;
			spriteLetter.MakePixelPerfect ();
			// Enlarges small sprites to width 180 and keeps the aspect ratio: a 90x120 sprite
			// becomes 180x240. Height is computed before width changes, so the old width is used.
			if (spriteLetter.height < 180 && spriteLetter.width < 180) 
			{
				spriteLetter.height = spriteLetter.height * 180 / spriteLetter.width;
				spriteLetter.width = 180;
			}
		}
	}
	public void Reset() {
		StopAllCoroutines ();
		setActive(true);
		spriteFront.gameObject.SetActive (true);
		spriteBack.gameObject.SetActive (false);
		spriteLetter.gameObject.SetActive (false);
		transform.eulerAngles = new Vector3 (0, 0, transform.eulerAngles.z);
		IsOpened = false;
		forward = true;
        turning = false;
		isRotates = false;
        // Orders the angles so a reset card's first flip runs from the smaller angle to the
        // larger.
        if (from > to)
        {
            float temp = from;
            from = to;
            to = temp;
        }
    }

    public string GetText()
    {
        return text;
    }

	void setActive(bool active) {
		front.gameObject.SetActive (active);
		back.parent.gameObject.SetActive (active);
	}

	/// <summary>
	/// Lerps y from from to to over duration, toggles the sprites once at the midpoint, snaps to
	/// to, then swaps from and to so the next flip reverses. With 0 and 180 the faces swap near 90.
	/// </summary>
	IEnumerator ChangeDepth(bool AddToOppened) {
		float tempDuration = 0;

		while (duration / 2 > tempDuration + Time.deltaTime) {
			tempDuration += Time.deltaTime;
			float angle = Mathf.Lerp(from, to, tempDuration / duration);
			transform.eulerAngles = new Vector3(0, angle, transform.eulerAngles.z);
			yield return null;
		}
        spriteFront.gameObject.SetActive(!spriteFront.gameObject.activeSelf);
        spriteBack.gameObject.SetActive(!spriteBack.gameObject.activeSelf);
        spriteLetter.gameObject.SetActive(!spriteLetter.gameObject.activeSelf);
		
		while (duration > tempDuration + Time.deltaTime) {
			tempDuration += Time.deltaTime;
			float angle = Mathf.Lerp(from, to, tempDuration / duration);
			transform.eulerAngles = new Vector3(0, angle, transform.eulerAngles.z);
			yield return null;
		}

		transform.eulerAngles = new Vector3(0, to, transform.eulerAngles.z);
		float temp = from;
		from = to;
		to = temp;
        // Both flags are cleared before SetOpennedCard runs, because Turn returns early while
        // turning is set and a mismatch calls Turn on this card.
        isRotates = false;
        turning = false;
        if (!AddToOppened)
        {
            yield break;
        }
		if (GameCardController != null) {
			GameCardController.SetOpennedCard(this);
		}
	}
}
