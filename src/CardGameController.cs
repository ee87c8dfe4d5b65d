/*
 * Runs a letter-pair memory game on a grid of card objects, each showing one letter from one of
 * two sprite atlases. Evaluate builds the grid of card objects once, and Init (also used by
 * Replay) shuffles letters into it and resets each card's CardRotator. A CardRotator calls
 * SetOpennedCard each time it finishes opening. The first open card is held until a second one
 * arrives, and the pair is then either matched (stars and label advance) or turned back. When
 * every pair is matched, StartCongrats completes the stage and shows the well-done view.
 */
using UnityEngine;
using Veltevia.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class CardGameController : Activity {
	[SerializeField] private GameObject card;
	[SerializeField] private GameObject cardsRoot;
	[SerializeField] private GameObject starsContainer;
	/// <summary>
	/// Each card gets a random z tilt taken from this list, so it must hold at least one angle when
	/// Evaluate runs.
	/// </summary>
	[SerializeField] List<float> angles;
	[SerializeField] private string upperLetterPath;
	[SerializeField] private string lowerLetterPath;
	[SerializeField] private float cardWidth = 1;
	[SerializeField] private float cardHeight = 1;
	
	[SerializeField] private int cardsCellCount = 4;
	[SerializeField] private int cardsRowCount = 4;

	[SerializeField] private UILabel countMatched;
	[SerializeField] private List<GameObject> stars;
	[SerializeField] private GameObject playView;
	[SerializeField] private GameObject wellDone;
	[SerializeField] private float cardOffsetPercentage;

	[SerializeField] private AudioClip clipRotation;
	[SerializeField] private AudioClip StarClip;

	[SerializeField] private UIAtlas lower;
	[SerializeField] private UIAtlas upper;

	[SerializeField] private GameObject effect1;
	[SerializeField] private GameObject effect2;


	/// <summary>
	/// The card waiting for a partner in the current attempt, or null when no card is waiting.
	/// </summary>
	private CardRotator opennedCard;

	/// <summary>
	/// One letter per grid cell, indexed [column, row]; its case decides which atlas SetData uses
	/// for that card.
	/// </summary>
	private char[,] Letters;
	private GameObject [,] cards;
	/// <summary>
	/// When true, the second card of each pair shows the upper-case letter; otherwise both cards of
	/// a pair are lower case.
	/// </summary>
	private bool upperWithLower;
	private int matchedPairs;
	/// <summary>
	/// Guards Evaluate so the card objects are built only on the first Init; later calls reuse
	/// them.
	/// </summary>
	private bool Started;
	private const int letterCount = 26;

	/// <summary>
	/// Letters not yet placed in the grid; findPlace removes each letter it uses, so random filling
	/// never repeats a placed letter.
	/// </summary>
	private List<char> alphabetLetters = new List<char> ();


	public void ShowHelp()
	{
		if (actCon != null) 
		{
			actCon.help (true);
		}
		playView.SetActive (true);

	}

    /// <summary>
    /// Rebuilds a round in order: help view, one-time grid build, mode choice, state reset, letter
    /// placement, then card setup, which needs Letters filled first.
    /// </summary>
    public override void Init()
    {
		ShowHelp();

		if (!Started)
		{
			Evaluate();
		}

		// A GameData value ending in "Mixed" pairs lower-case with upper-case cards.
		if (GameData.EndsWith("Mixed"))
		{
			upperWithLower = true;
		}
		else
		{
			upperWithLower = false;
		}
        matchedPairs = 0;
        opennedCard = null;
        foreach (var star in stars)
        {
            if (star != null)
                star.SetActive(false);
        }
        SetLabel();

		alphabetLetters.Clear ();
		Letters = new char[cardsCellCount, cardsRowCount];

		List<Vector2> allpositions = new List<Vector2>();
		for (int i = 0; i < letterCount; i++)
		{
			alphabetLetters.Add((char)('A' +  i));
		}
		for (int i = 0; i < cardsCellCount; i++)
		{
			for (int j = 0; j < cardsRowCount; j++)
			{
				allpositions.Add(new Vector2(i, j));
			}
		}
		// Letters chosen by SceneManager are placed first, so they always appear; each one takes
		// two grid cells.
		foreach (string item in SceneManager.Instance.Letters) 
		{
			findPlace(allpositions, char.ToUpper(item[0]), alphabetLetters);
		}
		// Each findPlace call takes two positions, so the grid needs an even cell count (16 for 4
		// by 4) for this loop to empty it.
		while (allpositions.Count != 0) 
		{
			findPlace(allpositions, alphabetLetters[UnityEngine.Random.Range(0, alphabetLetters.Count)], alphabetLetters);
		}
		for (int i = 0; i < cardsCellCount; i++) 
		{
			for (int j = 0; j < cardsRowCount; j++) 
			{
				SetData (i, j);
			}
		}

		wellDone.SetActive (false);
	}

	public void CloseAnimation ()
	{
		playView.SetActive (false);
	}

	public override void Replay ()
	{
		Init ();
	}

    public void PlaySound()
    {
        if (clipRotation != null)
        {
            NGUITools.PlaySound(clipRotation);
        }
    }
	/// <summary>
	/// Expects both arguments to be fully opened cards. A second, different card is compared with
	/// the waiting one; otherwise the argument becomes the waiting card.
	/// </summary>
	public void SetOpennedCard(CardRotator newOpened)
	{
		if (opennedCard != null && newOpened != null && opennedCard != newOpened)
		{
			// SetData stores lower-cased text, so "a" and "A" cards count as a match.
			if (string.Equals(newOpened.GetText(), opennedCard.GetText()))
			{
                if (effect1 != null)
                {
                    effect1.transform.position = newOpened.transform.position;
                    effect1.animation.Stop();
                    effect1.animation.Play();
                }

				// Setting IsOpened to true hides the card through PlayParticle, which removes
				// matched cards from play.
				newOpened.IsOpened = true;

                if (effect2 != null)
                {
                    effect2.transform.position = opennedCard.transform.position;
                    effect2.animation.Stop();
                    effect2.animation.Play();
                }

				opennedCard.IsOpened = true;

				// stars needs at least one entry per pair; the post-increment lights star 0 for
				// the first match.
				stars[matchedPairs++].SetActive(true);

				SetLabel ();

				opennedCard = null;


                if (StarClip != null)
                {
                    NGUITools.PlaySound(StarClip);
                }

				// With the default 4 by 4 grid, the round ends after 4*4/2 = 8 matches.
				if (matchedPairs == cardsCellCount*cardsRowCount/2)
				{
                    StartCoroutine(StartCongrats());
				}

			}
            else
            {
                // On a mismatch both cards flip back face down, and the next card opened starts a
                // new attempt.
                newOpened.Turn();
                opennedCard.Turn();
                opennedCard = null;
            }
		}
        else
        {
            opennedCard = newOpened;
        }
    }

	/// <summary>
	/// Lower-case letters use the lower atlas; upper-case ones use the upper atlas, with the
	/// lower-case letter as the sprite name.
	/// </summary>
	private void SetData(int i, int j)
	{
		CardRotator condition = cards [i, j].GetComponent<CardRotator> ();
		if (char.IsLower (Letters [i, j])) 
		{
			condition.SetAtlas(lower, "" + Letters[i, j]);	
		}
		else
		{
			condition.SetAtlas(upper, "" + Letters[i, j].ToString().ToLower());
		}

		condition.SetText(Letters [i, j].ToString().ToLower());
		condition.GameCardController = this;
		// Reset also stops any running flip and shows the card face down.
		condition.Reset ();
	}

	/// <summary>
	/// The total of 8 is fixed text, equal to cardsCellCount*cardsRowCount/2 only for the 4 by 4
	/// default.
	/// </summary>
	private void SetLabel()
    {
        countMatched.text = String.Format("You have found {0}/8 pairs", matchedPairs);
    }

	/// <summary>
	/// Places one pair of letter p at two random free positions, removing both from positions, then
	/// drops p from the alphabet pool.
	/// </summary>
	void findPlace(List<Vector2> positions, char p, List<char> alphabetLetters)
	{
		bool uppercase = false;
		for (int i = 0; i < 2; i++) 
		{
			int pos = UnityEngine.Random.Range(0, positions.Count);
			Vector2 temp = positions [pos];
			positions.RemoveAt (pos);
			if (!uppercase)
			{
				p = Char.ToLower(p);
			}
			else
			{
				p = Char.ToUpper(p);
			}
			Letters[(int)temp.x, (int)temp.y] = p;
			// From the second pass on, the letter is upper case only in mixed mode.
			uppercase = upperWithLower;
		}
		alphabetLetters.Remove (Char.ToUpper(p));
	}

	/// <summary>
	/// Builds a horizontal root grid of cardsCellCount column grids, each holding cardsRowCount
	/// card instances stored in cards[column, row].
	/// </summary>
	void Evaluate ()
	{
		Started = false;
		cardHeight *= Screen.height / Camera.main.pixelWidth;
		cards = new GameObject[cardsCellCount, cardsRowCount];
		GameObject rootGridGo = new GameObject("Root grid");
		GameObject temp = null;
		UIGrid grid = rootGridGo.AddComponent<UIGrid> ();
		grid.arrangement = UIGrid.Arrangement.Horizontal;
		grid.maxPerLine = cardsCellCount;
		grid.cellWidth = cardWidth;
		grid.cellHeight = cardHeight;
		rootGridGo.transform.parent = cardsRoot.transform;
		rootGridGo.transform.localScale = new Vector3 (1, 1, 1);
		for (int i = 0; i < cardsCellCount; i++) 
		{
			GameObject obj = new GameObject ();
			obj.name = "Grid " + i;
			grid = obj.AddComponent<UIGrid>();
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.maxPerLine = cardsRowCount;
			grid.cellWidth = cardWidth;
			grid.cellHeight = cardHeight;

			obj.transform.parent = rootGridGo.transform;
			obj.transform.localScale = new Vector3 (1, 1, 1);

			for (int y = 0; y < cardsRowCount; y++) 
			{
				temp = Instantiate(card) as GameObject;
				cards[i,y] = temp; 
				temp.transform.parent = obj.transform;
				temp.transform.localScale = new Vector3(1, 1, 1);
				temp.transform.localEulerAngles = new Vector3(0f, 0f, angles[UnityEngine.Random.Range(0, angles.Count)]); 
			}
		}
	
		// Centres the grid on cardsRoot: with cardWidth 1 and 4 columns, x = -2 + 0.5 = -1.5, so
		// column centres fall at -1.5, -0.5, 0.5 and 1.5.
		rootGridGo.transform.localPosition = new Vector3(-cardWidth*cardsCellCount/2 + cardWidth/2, cardHeight*cardsRowCount/2 - cardHeight/2, 100);


		// Moves only the stars container's y, to the world y of a screen height taken from
		// Positioner, keeping its x and z.
		float recoilSize = Positioner.GetScreenCoordinateY(0.13f, YPivot.Bottom)*Screen.height/Camera.main.pixelWidth;
		starsContainer.transform.position = new Vector3(starsContainer.transform.position.x, UICamera.mainCamera.ScreenToWorldPoint(new Vector3(0, recoilSize, 0)).y,
		                                                starsContainer.transform.position.z);
		Started = true;
	}

    /// <summary>
    /// Completes the stage at once, then waits 0.6 seconds before hiding help and showing the
    /// well-done view.
    /// </summary>
    IEnumerator StartCongrats()
    {
        SceneManager.Instance.CompleteCurrentStage();

        yield return new WaitForSeconds(0.6f);
        if (actCon != null)
        {
            actCon.help(false);
        }
        wellDone.SetActive(true);
    }
}
