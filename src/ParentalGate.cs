/*
 * A pop-up that blocks an action until a generated arithmetic question is answered with on-screen
 * digit buttons. Show picks an operation and operands, writes the question, activates the object
 * and stores the callback. OnDigitClick builds the typed answer and, once it is as long as the
 * correct one, either raises the callback and hides, or plays a sound and starts over with a fresh
 * question for the same callback. Hide clears the callback, and Awake calls it so the gate starts
 * inactive.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityLibrary.Extensions;
using UnityLibrary.Additions;

/// <summary>
/// A simple math question for a parent/guardian to answer.
/// </summary>
public class ParentalGate : MonoBehaviourSingletone<ParentalGate>
{
    [SerializeField]
    private UILabel question;
    [SerializeField]
    private UILabel answer;
    [SerializeField]
    private UITweener tweener;

    [SerializeField]
    private List<GameObject> digits = new List<GameObject>();
    [SerializeField]
    private int answerMaxLenth = 6;

    [SerializeField]
    private int leftParMinLenth = 1;
    [SerializeField]
    private int leftParMaxLenth = 2;
    [SerializeField]
    private int rightParMinLenth = 1;
    [SerializeField]
    private int rightParMaxLenth = 2;
    [SerializeField]
    private int rightParMultiplyMinLenth = 1;
    [SerializeField]
    private int rightParMultiplyMaxLenth = 1;
    /// <summary>
    /// Operands of the question on screen; Show sets them and OnDigitClick reads them to recompute
    /// the expected answer.
    /// </summary>
    private int leftPar;
    private int rightPar;

    private MathOperation mathOperation = new MathOperation();

    private Action onCompleted;

    private void Awake()
    {
        InitSingletone(this);

        this.Check("question", question, LogType.Warning);
        this.Check("answer", answer, LogType.Warning);
        this.Check("digits", digits.Any() && !digits.Any(d => d == null), LogType.Warning);
        this.Check("tweener", tweener, LogType.Warning);

        Hide();
    }

    public void OnDigitClick(object sender)
    {
        if (this.digits == null)
            return;

        // A button's position in digits is the digit it types, so element 0 must be the zero
        // button; an unknown sender gives -1 and is ignored below.
        var index = digits.IndexOf(sender as GameObject);

        if (answer == null)
            return;

        if (answer.text.Length >= answerMaxLenth)
            return;

        if (index < 0)
            return;

        if (answer.text == string.Empty)
            answer.text = index.ToString();
        else
        {
            // Keeps a single leading zero: a second 0 is ignored, and any other digit replaces the
            // 0 (so "0" then "7" gives "7").
            if (index == 0 && answer.text == "0")
                return;

            if (answer.text == "0")
                answer.text = index.ToString();
            else
                answer.text += index;
        }

        // The answer is checked only when the lengths match: for 42, typing 4 waits, 42 wins and
        // 43 fails. A wrong answer reruns Show with the same callback, which clears the text and
        // asks a new question.
        var correctAnwer = mathOperation.GetOperationAnswer(leftPar, rightPar).ToString();
        if (correctAnwer.Length == answer.text.Length)
        {
            if (answer.text.Equals(correctAnwer))
            {
				Debug.Log("WinParentalGate");
                // The callback is passed here before Hide sets the field to null.
                EventSender.SendEvent(onCompleted);

                Hide();
            }
            else
            {
                audio.Play();

                Show(onCompleted);
            }
        }
    }

    public void Hide()
    {
        onCompleted = null;

        gameObject.SetActive(false);
    }

    public void Show(Action onCompleted)
    {
        if (tweener != null)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
        
        answer.text = string.Empty;

        mathOperation.GenerateRandomOperation();
        
        if (mathOperation.CurrOperation == MathOperation.OperationType.Multiply)
        {
            // Both factors come from the multiply length settings; with both at 1, each falls in
            // 4..9, since Range on ints excludes its upper bound.
            leftPar = UnityEngine.Random.Range(
                Mathf.Max(4, (int)Math.Pow(10, rightParMultiplyMinLenth - 1)), 
                (int)Math.Pow(10, rightParMultiplyMinLenth));
            rightPar = UnityEngine.Random.Range(
                Mathf.Max(4, (int)Math.Pow(10, rightParMultiplyMaxLenth - 1)), 
                (int)Math.Pow(10, rightParMultiplyMaxLenth));
        }
        else
        {
            // With the default lengths of 1 and 2, each operand is drawn from 10^0 up to 10^2 - 1,
            // so 1..99.
            leftPar = UnityEngine.Random.Range(
                (int)Math.Pow(10, leftParMinLenth - 1), 
                (int)Math.Pow(10, leftParMaxLenth));
            rightPar = UnityEngine.Random.Range(
                (int)Math.Pow(10, rightParMinLenth - 1), 
                (int)Math.Pow(10, rightParMaxLenth));
            if (mathOperation.CurrOperation == MathOperation.OperationType.Minus)
            {
                // Swapping keeps subtraction from going negative, e.g. 23 and 57 become 57 - 23.
                if (leftPar < rightPar)
                {
                    var rt = leftPar;
                    leftPar = rightPar;
                    rightPar = rt;
                }
            }
        }

        question.text = mathOperation.GetOperationQuestion(leftPar, rightPar);

        gameObject.SetActive(true);

        // Replaces any earlier callback; a retry passes the stored one back in, so it survives a
        // wrong answer.
        this.onCompleted = onCompleted;
    }
}
