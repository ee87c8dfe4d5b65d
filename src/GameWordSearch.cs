/*
 * Builds and runs a word-search puzzle: a letter grid is drawn over a screen-sized layout, the
 * player drags along a row or down a column, and the selected letters are matched against a word
 * list shown below the grid. Per-key settings are parsed once from a tab-separated text asset in
 * SetValue. Init picks the entry for GameData and calls Evaluate, which rebuilds every grid, cell
 * and label object under a fresh Temp root, then aligns the word labels one frame later. Cell
 * press, drag-over and release events drive the selection fields (startCell, selectionDirection,
 * distanceFromStartCell, selectedCells). When every word has been found, the stage is completed
 * and a congratulation prefab is shown.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Effects;

public class GameWordSearch : Activity
{
    private const string CAN_YOU_FIND_THESE_WORDS = "Can you find these words?";
    private const string YOU_FOUND_ALL_THESE_WODRS = "You found all these words";

    public static UIAtlas FillAtlas { get { return fillAtlas; } }
    private static UIAtlas fillAtlas;

    [SerializeField]
    private Vector2 gridSize = new Vector2(7, 5);
    [SerializeField]
    private Vector2 cellSize = new Vector2(160, 130);
    [SerializeField]
    private Color32 gridColor = new Color32(128, 128, 128, 255);
    [SerializeField]
    private Color32 cellHighlightColor = new Color32(209, 232, 178, 255);
    [SerializeField]
    private string letters = "qwertytuopiuighkjjkcvxbbnzxcvaszcvd";
    [SerializeField]
    private int wordsInLine = 5;
    [SerializeField]
    private int depth = 5;
    [SerializeField]
    private UnityLibrary.Effects.Effect effect;

    private int offsetX;
    private int offsetY;

    /// <summary>
    /// Rect.MinMaxRect takes xMin, yMin, xMax, yMax, so the horizontal margins add up to 160 and
    /// yMax (220) is the gap kept above the grid.
    /// </summary>
    private Rect margin = Rect.MinMaxRect(80, 150, 80, 220);

    private bool isTaped = false;

    private GameWordSearchCell startCell;
    private Vector2 selectionDirection;
    private float distanceFromStartCell;

    /// <summary>
    /// Keyed by the first tab field of each settings line; filled once by SetValue and read by Init
    /// with GameData as the key.
    /// </summary>
    private Dictionary<string, WordSearchSettings> lettersData;

    private List<WordToSearch> meshWordsToSearch;

    private GameWordSearchCell[,] lettersField;

    private List<GameWordSearchCell> selectedCells;

    private UILabel lblBottomCaption;

    private int bottomHeight = 400;

    private GameObject wordSearchCongratulation;

    private float progOfHeight;

    [SerializeField]
    private TextAsset settings;

    [SerializeField]
    private List<string> wordsToSearch;

    [SerializeField]
    private static UIAtlas atlas2;
    public static UIAtlas Atlas2
    {
        get { return atlas2; }
    }

    private Color wordsSelectColor;

    int layer;

    /// <summary>
    /// Set only when SetValue parses the whole settings asset, so Init parses once and stops for
    /// good after a bad line.
    /// </summary>
    private bool setted;

    /// <summary>
    /// Each settings line needs exactly 8 tab-separated fields: key, grid width, grid height, words
    /// colour (hex), select colour (hex), grid letters, words per line, and a space-separated word
    /// list. Lines whose first character is not in SceneManager.Instance.Letters are skipped. A
    /// line with any other field count destroys this object and returns before setted is set.
    /// </summary>
    void SetValue()
    {
        lettersData = new Dictionary<string, WordSearchSettings>();
        string[] lines = settings.text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

        var letters = SceneManager.Instance.Letters.ToList();

        foreach (string line in lines)
        {
            if (letters.IndexOf(line[0] + "") == -1)
            {
                continue;
            }

            string[] values = line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);

            if (values.Length != 8)
            {
                Debug.Log("wrong settings format in WordSearchSelectMenu");
                Destroy(gameObject);
                return;
            }

            int width;
            // A field that fails to parse leaves 0 here rather than stopping the load.
            int.TryParse(values[1], out width);
            int height;
            int.TryParse(values[2], out height);
            int wordsClr;
            int.TryParse(values[3], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out wordsClr);
            int selectClr;
            int.TryParse(values[4], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out selectClr);
            // Writes straight into the serialized wordsInLine field before that value is stored in
            // the settings entry.
            int.TryParse(values[6], out wordsInLine);
            lettersData[values[0]] = new WordSearchSettings(new Vector2(width, height), Utils.ClrHex(wordsClr),
                Utils.ClrHex(selectClr), wordsInLine, values[5], values[7].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        atlas2 = Resources.Load<GameObject>("Shapes").GetComponent<UIAtlas>();
        layer = gameObject.layer;
        fillAtlas = Resources.Load<GameObject>("Textures/Atlases/fill").GetComponent<UIAtlas>();
        setted = true;
    }

    protected override void Start()
    {
        base.Start();
        if (wordSearchCongratulation != null)
        {
            wordSearchCongratulation.SetActive(false);
        }
    }

    public override void Init()
    {
        if(!setted)
        {
            SetValue();
        }
        if(!setted)
        {
            return;
        }

        // When there is no settings entry for GameData, nothing is built and the previous layout
        // (if any) stays on screen.
        if (!lettersData.ContainsKey(GameData))
        {
            return;
        }

        WordSearchSettings ws = lettersData[GameData];
        gridSize = ws.GridSize;
        cellHighlightColor = ws.SelectColor;
        wordsSelectColor = ws.WordsColor;
        letters = ws.Letters;
        wordsToSearch = ws.WordsToSearch.ToList();
        wordsInLine = ws.WordsInLine;

        // A serialized effect is replayed as it is; otherwise the prefab is loaded and
        // instantiated under Activity_GO, and only if the resource exists.
        if (effect == null)
        {
            GameObject prefEffect = Resources.Load<GameObject>("WordSearchEffect");
            if (prefEffect != null)
            {
                prefEffect = (GameObject)Instantiate(prefEffect);
                prefEffect.transform.parent = Activity_GO.transform;
                effect = prefEffect.GetComponent<Effect>();
                effect.Play();
            }
        }
        else
        {
            effect.Play();
        }

        Evaluate();

        if (wordSearchCongratulation != null)
        {
            wordSearchCongratulation.SetActive(false);
        }
    }

    private readonly Vector3 one = new Vector3(1, 1, 1);

	private Transform Temp;

    /// <summary>
    /// Builds everything under a new Temp root, so calling it again from Init replaces the previous
    /// grid rather than adding to it. Coordinates are measured from the screen's bottom-left
    /// corner, because the "back" parent is shifted by half the screen size.
    /// </summary>
    private void Evaluate()
    {
		if (Temp != null)
			Destroy (Temp.gameObject);

		Temp = new GameObject ("Temp").transform;
		Temp.parent = Activity_GO.transform;
		Temp.localScale = Vector3.one;
		Temp.localPosition = Vector3.zero;

		// The letter string fills the grid row by row, so its length must equal columns times
		// rows; 7x5 needs 35 letters.
		if (letters == null || letters.Length != Mathf.RoundToInt(gridSize.y * gridSize.x))
        {
            Debug.LogWarning("Please specify Letters for GameWordSearch in the following way: letters.Length = rows * columns");
            return;
        }
        selectedCells = new List<GameWordSearchCell>();
        meshWordsToSearch = new List<WordToSearch>();
        Color32 clr;

        int widthScreen = (int)Utils.ScreenWidthUnityMeters;
		int heightScreen = (int)Utils.ScreenHeightUnityMeters;

        progOfHeight = Utils.PartOfSegment((float) widthScreen / heightScreen, 0.5625f, 0.75f);

		// Shrinks cells to fit when the grid plus both side margins is wider than the screen, e.g.
		// 720 wide, 7 columns of 160: 1120 + 160 > 720, so width2 = 560 and cellSize.x = 80.
		// Height always follows as 0.85 of the width (68 here), even when no shrinking was needed.
		if (cellSize.x * gridSize.x + margin.xMin + margin.xMax > widthScreen)
        {
            int width2 = widthScreen - (int)(margin.xMin + margin.xMax);
            cellSize.x = width2/gridSize.x;
        }
        cellSize.y = cellSize.x * 0.85f;

        // Centres the grid horizontally (in the example, (720 - 560) / 2 = 80) and places its
        // bottom edge so its top sits margin.yMax below the top of the screen.
        offsetX = (int)((widthScreen - cellSize.x * gridSize.x)*0.5f);
		offsetY = (int)(heightScreen - cellSize.y * gridSize.y - margin.yMax);
        // Moves the grid down by a tenth of the gap between its bottom edge and the bottom panel
        // height.
        offsetY -= (int)((offsetY - bottomHeight) * 0.1f);

		GameObject parentBack = new GameObject ("back");
		parentBack.transform.parent = Temp;
		parentBack.transform.localScale = one;
		parentBack.transform.localPosition = new Vector3 (-widthScreen * 0.5f, -heightScreen * 0.5f, 0.0f);


		// Uses <= so there is one more line than rows (and, below, than columns), closing the
		// outer border; the extra 3 units let the lines meet at the corners.
		for(int i=0;i<=gridSize.y;i++)
        {
            UISprite bSprite = NGUIHelper.CreateSprite(fillAtlas, "fill", "line", UIWidget.Pivot.BottomLeft);
            bSprite.width = Mathf.RoundToInt(cellSize.x * gridSize.x + 3);
            bSprite.height = 4;
			bSprite.transform.parent = parentBack.transform;
            bSprite.transform.localScale = one;
            bSprite.transform.localPosition = new Vector3(offsetX, offsetY + cellSize.y * i, -0.2f);
            bSprite.depth = depth + 2;
            bSprite.color = gridColor;
            bSprite.gameObject.layer = layer;
        }
        for (int i = 0; i <= gridSize.x; i++)
        {
            UISprite bSprite = NGUIHelper.CreateSprite(fillAtlas, "fill", "line", UIWidget.Pivot.BottomLeft);
            bSprite.width = 4;
            bSprite.height = Mathf.RoundToInt(cellSize.y * gridSize.y + 3);
			bSprite.transform.parent = parentBack.transform;
            bSprite.transform.localScale = one;
			bSprite.transform.localPosition = new Vector3(offsetX + cellSize.x * i, offsetY, -0.2f);
            bSprite.depth = depth + 2;
            bSprite.color = gridColor;
            bSprite.gameObject.layer = layer;
        }

        GameObject cells = new GameObject("Cells");
		cells.transform.parent = Temp;
		cells.transform.localScale = one;
		// Copies the world position of the shifted "back" parent so that cells share the grid
		// lines' bottom-left origin.
		cells.transform.position = parentBack.transform.position;
        cells.gameObject.layer = layer;
        int i3 = 0;
        lettersField = new GameWordSearchCell[(int)gridSize.x, (int)gridSize.y];

        foreach (char chr in letters)
        {
            // Letter index i3 maps to column i3 % columns and row i3 / columns, e.g. index 9 in a
            // 7-wide grid is column 2, row 1.
            int column = (int)(i3 % gridSize.x);
            int row = (int)i3 / (int)gridSize.x;
            string ch = chr.ToString();
            GameWordSearchCell cell = new GameObject("cell").AddComponent<GameWordSearchCell>();
            lettersField[column, row] = cell;
            cell.gameObject.layer = layer;
            cell.Init(cellSize, cellHighlightColor, ch, new Vector2(column, row), depth+1);
            cell.transform.parent = cells.transform;
            cell.transform.localScale = one;
            // Row 0 is placed at the top, so a larger row index is lower on screen; the +2 keeps
            // the tile inside the 4-unit grid lines.
            cell.transform.localPosition = new Vector3(offsetX + cellSize.x * column + 2, offsetY + cellSize.y * (gridSize.y - row - 1) + 2, -0.1f);
            cell.OnMouseDown += OnCellMouseDown;
            cell.OnMouseUp += OnCellMouseUp;
            cell.OnMouseEnter += OnCellMouseEnter;

            i3++;
        }

        GameObject parentBottom = new GameObject("bottom");
		parentBottom.transform.parent = Temp;
		parentBottom.transform.localScale = one;
        parentBottom.layer = layer;

        // Places the bottom panel under the grid, 80% of the grid's height above bottomHeight,
        // measured from the bottom of the screen.
        float yBottomMin = -heightScreen * 0.5f + (offsetY - bottomHeight) * 0.8f;
		parentBottom.transform.localPosition = new Vector3 (-widthScreen * 0.5f, yBottomMin, -0.1f);
        clr = Utils.ClrHex(0x534741);
        UISprite sprite;
        sprite = NGUIHelper.CreateSprite(fillAtlas, "fill", "line", UIWidget.Pivot.BottomLeft);
        sprite.width = widthScreen;
        sprite.height = 3;
        sprite.transform.parent = parentBottom.transform;
        sprite.transform.localScale = one;
        sprite.transform.localPosition = new Vector3(0, 0, -0.2f);
        sprite.depth = depth + 4;
        sprite.color = clr;
        sprite.gameObject.layer = layer;

        sprite = NGUIHelper.CreateSprite(fillAtlas, "fill", "line", UIWidget.Pivot.BottomLeft);
        sprite.width = widthScreen;
        sprite.height = 3;
        sprite.transform.parent = parentBottom.transform;
        sprite.transform.localScale = one;
        sprite.transform.localPosition = new Vector3(0, bottomHeight, -0.2f);
        sprite.depth = depth + 4;
        sprite.color = clr;
        sprite.gameObject.layer = layer;

        sprite = NGUIHelper.CreateSprite(fillAtlas, "fill", "line", UIWidget.Pivot.BottomLeft);
        sprite.width = widthScreen;
        sprite.height = bottomHeight;
        sprite.transform.parent = parentBottom.transform;
        sprite.transform.localScale = one;
        sprite.transform.localPosition = new Vector3(0, 0, -0.1f);
        sprite.depth = depth + 3;
        sprite.color = new Color32(243, 249, 235, 255);
        sprite.gameObject.layer = layer;
        lblBottomCaption = FontManager.GetNGuiLabel("Textures/Atlases/NGUI_BillyBold", 65, Utils.ClrHex(2730978), UIWidget.Pivot.Top);
        lblBottomCaption.text = CAN_YOU_FIND_THESE_WORDS;
        lblBottomCaption.transform.parent = parentBottom.transform;
        lblBottomCaption.transform.localPosition = new Vector3(widthScreen * 0.5f, bottomHeight * 0.9f, -0.2f);
        lblBottomCaption.depth = depth + 4;
        lblBottomCaption.gameObject.layer = layer;

        foreach (string word in wordsToSearch)
        {
            UILabel lbl = FontManager.GetNGuiLabel("Textures/Atlases/NGUI_ReportSchoolReg", 70, null, UIWidget.Pivot.Center);
            lbl.text = word;
            lbl.transform.parent = parentBottom.transform;
            lbl.depth = depth + 4;
            lbl.gameObject.layer = layer;
            // Parked off to the left until AlignWordsToSearch positions it.
            lbl.gameObject.transform.localPosition = new Vector3(-300, 0, 0);
            meshWordsToSearch.Add(new WordToSearch(lbl, word));
        }

        StartCoroutine(AlignWordsToSearch());
    }

    /// <summary>
    /// Waits one frame before reading label sizes, then lays the words out in linesCount rows of up
    /// to wordsInLine each. The gap between words is spread from the width left after margins, the
    /// first row's printed widths and 200 more units. With bottomHeight 400 and 2 lines, rows sit
    /// at y = 300 / 3 * 2 = 200 and 100.
    /// </summary>
    IEnumerator AlignWordsToSearch()
    {
        yield return null;
        int width = (int)Utils.ScreenWidthUnityMeters;

        int linesCount = Mathf.CeilToInt((float)wordsToSearch.Count / (float)wordsInLine);
        float lineWidth = 0;
        int end = Mathf.Min(wordsInLine, wordsToSearch.Count);
        int wordsInCurrentLine = Mathf.Min(wordsToSearch.Count, wordsInLine);

        for (int i = 0; i < wordsInLine; i++)
        {
            // Slots past the end of the word list count as 100 units of width.
            lineWidth += i < meshWordsToSearch.Count ? meshWordsToSearch[i].Label.printedSize.x : 100;
        }
        float wordInterval = wordsInCurrentLine > 1 ? (width - margin.xMin - margin.xMax - lineWidth - 200) / (wordsInCurrentLine - 1) : 0;
        float startX = (width - (wordsInCurrentLine - 1) * wordInterval - lineWidth) * 0.5f;
        float offsetWord = meshWordsToSearch[0].Label.width + wordInterval;
        int i2=0;
        int line = 0;
        // First pass: places the first word of each row (indices 0, wordsInCurrentLine, ...) at
        // startX, offset by half its width because the labels are centre-pivoted.
        while (i2 < wordsToSearch.Count)
        {
            float y = (bottomHeight - 100) / (float)(linesCount + 1) * (linesCount - line);
            meshWordsToSearch[i2].Label.transform.localPosition = new Vector3(startX + meshWordsToSearch[i2].Label.width * 0.5f, y, -0.2f);
            i2 += wordsInCurrentLine;
            line++;
        }
        float yPosition;
        i2 = 1;
        yPosition = (bottomHeight - 100) / (float)(linesCount + 1) * linesCount;
        // Second pass: each later word in the first row moves right by the running offsetWord, and
        // the words below it in later rows take its x and their own row's y.
        while (i2 < end)
        {
            meshWordsToSearch[i2].Label.transform.localPosition = new Vector3(
                startX + meshWordsToSearch[i2].Label.width * 0.5f + offsetWord, yPosition, -0.2f);
            for (int index = i2 + wordsInCurrentLine; index < wordsToSearch.Count; index += wordsInCurrentLine)
            {
                // Only the last slot of a full grid (index + 1 == linesCount * wordsInLine) is
                // shifted so it is centred under its column head instead of left-aligned.
                float xpos = meshWordsToSearch[i2].Label.transform.localPosition.x + ((index + 1 == linesCount * wordsInLine)
                    ? (meshWordsToSearch[i2].Label.width - meshWordsToSearch[index].Label.width) * 0.5f : 0);
                meshWordsToSearch[index].Label.transform.localPosition = new Vector3(xpos,
                    meshWordsToSearch[index - i2].Label.transform.localPosition.y, -0.2f);
            }
            offsetWord += meshWordsToSearch[i2].Label.width + wordInterval;
            i2++;
        }
    }

    private void OnCellMouseDown(GameWordSearchCell cell)
    {
        // Starts a drag only when no selection is in progress; further presses are ignored until
        // release clears selectedCells.
        if (selectedCells.Count == 0)
        {
            isTaped = true;
            cell.Highlight(true);
            startCell = cell;
            selectedCells.Add(cell);
            distanceFromStartCell = 0;
        }
    }

    /// <summary>
    /// Ends the drag. A selection that is not a listed word, or is a word already found, only loses
    /// its highlight. A new word marks its cells permanently selected, recolours its label and
    /// increments Found.
    /// </summary>
    private void OnCellMouseUp(GameWordSearchCell cell)
    {
        isTaped = false;
        startCell = null;
        selectionDirection = Vector2.zero;
        int ind = GetSelectedWordIndex();
        if (ind == -1 || meshWordsToSearch[ind].Found > 0)
        {
            ClearSelection();
        }
        else
        {
            string currentWord = string.Empty;
            bool allSelected = true;
            foreach (GameWordSearchCell item in selectedCells)
            {
                // currentWord collects only cells that were already selected before this word,
                // prepending because selectedCells runs from the far end back to the start cell.
                allSelected &= item.Selected;
                if (item.Selected)
                {
                    currentWord = item.Ch + currentWord;
                }
                item.Select();
            }
            // If every cell of the word was already selected, the find is discarded, since it adds
            // no new cell to the grid.
            if (allSelected)
            {
                ClearSelection();
                return;
            }
            if (effect != null)
            {
                effect.Play();
            }
            // Any word that was found once and equals the run of already-selected letters gets
            // Reset called on it.
            foreach (WordToSearch item in meshWordsToSearch)
            {
                if (item.Word == currentWord && item.Found == 1)
                {
                    item.Reset();
                }
            }
            meshWordsToSearch[ind].Label.color = wordsSelectColor;
            meshWordsToSearch[ind].Found++;
            bool win = true;
            foreach (WordToSearch item in meshWordsToSearch)
            {
                win &= item.Found > 0;
            }
            if (win)
            {
                Win();
            }
        }
        selectedCells.Clear();
    }

    /// <summary>
    /// Locks the direction on the first drag step to +1 column (rightwards) or +1 row (downwards on
    /// screen); a first step left or up is ignored and the lock stays open. The selection only ever
    /// grows: it is rebuilt when the dot product with the locked direction exceeds the distance
    /// reached so far, so dragging back does not shrink it.
    /// </summary>
    private void OnCellMouseEnter(GameWordSearchCell cell)
    {
        if (startCell == null || !isTaped || startCell == cell)
        {
            return;
        }
        
        if (selectionDirection == Vector2.zero)
        {
            selectionDirection = cell.Pos-startCell.Pos;
            if (selectionDirection.x > 0)
            {
                selectionDirection.x = 1;
                selectionDirection.y = 0;
            }
            else if (selectionDirection.y > 0)
            {
                selectionDirection.y = 1;
                selectionDirection.x = 0;
            }
            else
            {
                selectionDirection = Vector2.zero;
                return;
            }
        }

        Vector2 direction = cell.Pos - startCell.Pos;

        // Only cells in the start cell's row or column are considered; any diagonal cell is
        // skipped.
        if ((int)direction.x == 0 || (int)direction.y == 0)
        {
            float distance = direction.x * selectionDirection.x + direction.y * selectionDirection.y;
            if (distance > distanceFromStartCell)
            {
                distanceFromStartCell = distance;
                selectedCells.Clear();
                // Fills from the far end back to the start cell, so selectedCells is stored in
                // reverse; GetSelectedWordIndex reads it backwards to restore the order.
                for (int i = (int)distance; i >= 0; i--)
                {
                    GameWordSearchCell currentCell = lettersField[(int)startCell.Pos.x + (int)selectionDirection.x * i, (int)startCell.Pos.y + (int)selectionDirection.y * i];
                    currentCell.Highlight(true);
                    selectedCells.Add(currentCell);
                }
            }
        }
    }

    /// <summary>
    /// Builds the dragged string in start-to-end order and returns its index in wordsToSearch, or
    /// -1 when it is not listed; an exact, case-sensitive match is needed.
    /// </summary>
    private int GetSelectedWordIndex()
    {
        string currentWord = string.Empty;
        int i = 0;
        int j = selectedCells.Count - 1;
        while (i < selectedCells.Count)
        {
            currentWord += selectedCells[j].Ch;
            i++;
            j--;
        }
        int ind = wordsToSearch.IndexOf(currentWord);
        return ind;
    }

    /// <summary>
    /// Highlight(false) keeps permanently selected cells filled and clears the rest.
    /// </summary>
    private void ClearSelection()
    {
        foreach (GameWordSearchCell item in lettersField)
        {
            item.Highlight(false);
        }
        selectedCells.Clear();
    }

    /// <summary>
    /// Resets the existing cells and words in place and restores the caption, without rebuilding
    /// the layout.
    /// </summary>
    public override void Replay()
    {
        if (wordSearchCongratulation != null)
        {
            wordSearchCongratulation.SetActive(false);
        }
        lblBottomCaption.text = CAN_YOU_FIND_THESE_WORDS;
        foreach (GameWordSearchCell item in lettersField)
        {
            item.Reset();
        }
        foreach (WordToSearch item in meshWordsToSearch)
        {
            item.Reset();
        }
        selectedCells.Clear();
    }
    
    private void Win()
    {
        SceneManager.Instance.CompleteCurrentStage();
        ShowCongratulation();
    }
    
    /// <summary>
    /// The congratulation prefab is instantiated once and reactivated on later wins; each time, it
    /// grows from 0.1 to full scale over 0.5 seconds with an overshooting ease.
    /// </summary>
    private void ShowCongratulation()
    {
        lblBottomCaption.text = YOU_FOUND_ALL_THESE_WODRS;
        foreach (GameWordSearchCell item in lettersField)
        {
            item.FadeOut();
        }
        if (wordSearchCongratulation == null)
        {
            wordSearchCongratulation = (GameObject)Instantiate(Resources.Load("Prefabs/WordSearch/WordSearchCongratulation"));
            wordSearchCongratulation.transform.parent = Activity_GO.transform;
            wordSearchCongratulation.transform.localScale = new Vector3(1,1,1);
            // Its height depends on progOfHeight from Evaluate; when progOfHeight is 0 it sits 270
            // units up, and when it is 1 it sits at the centre.
            wordSearchCongratulation.transform.localPosition = new Vector3(0, 270 * (1f - progOfHeight), 0);
        }
        else
        {
            wordSearchCongratulation.SetActive(true);
        }
        wordSearchCongratulation.transform.localScale = new Vector3(0.1f,0.1f,1f);
        LeanTween.scale(wordSearchCongratulation, one, 0.5f)
            .setEase(LeanTweenType.easeOutBack);
    }
    
    public void FadeIn(GameObject go)
    {
        TweenAlpha tw = UITweener.Begin<TweenAlpha>(go, 0.5f);
        tw.from = 0f;
        tw.to = 1f;
    }
}
