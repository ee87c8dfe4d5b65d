/*
 * Holds data for a word search: WordSearchSettings exposes the constructor's grid size, colours,
 * words per line, letters and word list as properties, and WordToSearch ties one word to its
 * UILabel and a Found count.
 */
using UnityEngine;

public class WordSearchSettings
{
    public WordSearchSettings(Vector2 gridSize, Color cellColor, Color wordsColor, int wordsInLine, string letters, string[] wordsToSearch)
    {
        this.GridSize = gridSize;
        this.WordsInLine = wordsInLine;
        this.Letters = letters;
        this.WordsToSearch = wordsToSearch;
        // The cellColor argument is stored as SelectColor.
        this.SelectColor = cellColor;
        this.WordsColor = wordsColor;
    }

    public char Letter { get; private set; }

    public Vector2 GridSize { get; private set; }

    public string Letters { get; private set; }

    public Color SelectColor { get; private set; }

    public Color WordsColor { get; private set; }

    public int WordsInLine { get; private set; }

    public string[] WordsToSearch { get; private set; }

    public string LetterGroup { get; set; }
}

internal class WordToSearch
{
    public WordToSearch(UILabel label, string word)
    {
        this.Label = label;
        this.Word = word;
        this.Found = 0;
    }

    public UILabel Label { get; set; }

    public string Word { get; set; }

    public int Found { get; set; }

    public void Reset()
    {
        // Reset zeroes Found and paints the label black, which needs Label to be non-null.
        this.Found = 0;
        this.Label.color = Color.black;
    }
}
