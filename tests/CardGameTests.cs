// The tests' part: the card memory game as the host builds it, driven by the host's commands.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the CardGame scene afresh and plays it only through host commands and the cards'
/// own state, so no test depends on another's deal.
/// </summary>
public class CardGameTests
{
    /// <summary>
    /// Returns every CardRotator under "Cards" in hierarchy order; Click turns a card into an index
    /// in this same list, so both must see the cards in one order.
    /// </summary>
    private static CardRotator[] Cards()
    {
        return TestHost.Find("Cards").GetComponentsInChildren<CardRotator>();
    }

    /// <summary>
    /// A card's position in a fresh Cards() list becomes the host's instance suffix, e.g. the third
    /// card is clicked as "Card(Clone)#2"; a card missing from the list gives "#-1".
    /// </summary>
    private static string Click(CardRotator card)
    {
        return TestHost.Run("click Card(Clone)#" + System.Array.IndexOf(Cards(), card));
    }

    /// <summary>
    /// The "Letter" child is the face of a card: its atlas tells lower from upper case, and whether
    /// its object is active tells if the face is showing.
    /// </summary>
    private static UISprite Letter(CardRotator card)
    {
        return card.transform.Find("Letter").GetComponent<UISprite>();
    }

    [Fact]
    public void DealPutsEachLetterOnTwoCardsAndReplayDealsTheSameCards()
    {
        TestHost.Load("CardGame");
        // The short wait lets the scene start before the first letter button deals the cards.
        TestHost.Run("wait 0.1", "click Letter0");

        var cards = Cards();
        Assert.Equal(16, cards.Length);
        // Sixteen cards in eight groups of two by text: each letter sits on exactly two cards, and
        // the first deal uses only the lower-case atlas.
        var groups = cards.GroupBy(c => c.GetText()).ToList();
        Assert.Equal(8, groups.Count);
        Assert.All(groups, g => Assert.Equal(2, g.Count()));
        Assert.Contains(groups, g => g.Key == "b");
        Assert.Contains(groups, g => g.Key == "f");
        Assert.All(cards, c => Assert.Equal("LowerLetters", Letter(c).atlas.name));
        Assert.Equal("You have found 0/8 pairs", TestHost.Find<UILabel>("Pairs").text);
        Assert.NotNull(TestHost.Find("ButtonHelp"));

        TestHost.Run("click Help");
        Assert.Null(TestHost.Find("Help"));
        TestHost.Run("click ButtonHelp");
        Assert.NotNull(TestHost.Find("Help"));

        // Leaving and picking the second letter must reuse the same card objects, and this deal
        // puts one lower-case and one upper-case sprite in every pair.
        TestHost.Run("click ButtonBack", "click Letter1");
        Assert.Equal(cards, Cards());
        Assert.All(Cards().GroupBy(c => c.GetText()), g => Assert.Equal(new[] { "LowerLetters", "UpperLetters" }, g.Select(c => Letter(c).atlas.name).OrderBy(n => n)));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void ACardTurnsHalfwayToItsLetterAndPairsStayOpenOrTurnBack()
    {
        TestHost.Load("CardGame");
        // Help is dismissed so the clicks that follow reach the cards.
        TestHost.Run("wait 0.1", "click Letter0", "click Help");
        var cards = Cards();
        var first = cards[0];
        var twin = cards.First(c => c != first && c.GetText() == first.GetText());
        var other = cards.First(c => c.GetText() != first.GetText());

        // A card click plays the main camera's audio source.
        Click(first);
        Assert.True(Camera.main.audio.isPlaying);
        Click(other);
        // At 0.1 s the first card's face is still hidden and by 0.3 s it shows, so the letter
        // appears partway through the turn; the card clicked while that turn ran shows nothing.
        TestHost.Run("wait 0.1");
        Assert.False(Letter(first).gameObject.activeSelf);
        TestHost.Run("wait 0.2");
        Assert.True(Letter(first).gameObject.activeSelf);
        Assert.False(Letter(other).gameObject.activeSelf);

        // The second card is clicked again after the first turn settles; 1.4 s later both faces
        // are hidden, because two different letters turn back.
        TestHost.Run("wait 0.5");
        Click(other);
        TestHost.Run("wait 0.7", "wait 0.7");
        Assert.False(Letter(first).gameObject.activeSelf);
        Assert.False(Letter(other).gameObject.activeSelf);

        // A matching pair stays open with the letter showing and Front hidden, the counter reads
        // 1/8 and a Star appears under Stars.
        Click(first);
        TestHost.Run("wait 0.7");
        Click(twin);
        TestHost.Run("wait 0.7");
        Assert.True(first.IsOpened && twin.IsOpened);
        Assert.True(Letter(twin).gameObject.activeInHierarchy);
        Assert.False(twin.transform.Find("Front").gameObject.activeInHierarchy);
        Assert.Equal("You have found 1/8 pairs", TestHost.Find<UILabel>("Pairs").text);
        Assert.NotNull(TestHost.Find("Stars/Star"));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void TheEighthPairHidesHelpAndShowsWellDone()
    {
        TestHost.Load("CardGame");
        TestHost.Run("wait 0.1", "click Letter0", "click Help");

        // The groups are listed up front; each card click is followed by 0.7 s so its turn ends
        // before the next card is clicked.
        foreach (var pair in Cards().GroupBy(c => c.GetText()).ToList())
        {
            Click(pair.First());
            TestHost.Run("wait 0.7");
            Click(pair.Last());
            TestHost.Run("wait 0.7");
        }

        Assert.Equal("You have found 8/8 pairs", TestHost.Find<UILabel>("Pairs").text);
        // The last pair logs the stage for letter B as completed.
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Log] Analytics: stage 'B CardGame' completed"));
        // WellDone is not there at once; 0.6 s later it is, and ButtonHelp is gone.
        Assert.Null(TestHost.Find("WellDone"));
        TestHost.Run("wait 0.6");
        Assert.Null(TestHost.Find("ButtonHelp"));
        Assert.NotNull(TestHost.Find("WellDone"));
        Assert.Empty(TestHost.Errors);
    }
}
