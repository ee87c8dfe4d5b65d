/*
 * Holds one randomly chosen arithmetic operation and uses it to format a question and compute its
 * answer for a given pair of integers. GenerateRandomOperation must run before the other two
 * methods reflect a new choice; until then the default is Plus, the first enum value.
 */
using System;
using System.CodeDom;
using System.Security.Policy;

public class MathOperation
{
    public enum OperationType
    {
        Plus,
        Minus,
        Multiply
    }

    private OperationType currOperation;

    public OperationType CurrOperation
    {
        get { return currOperation; }
        private set { currOperation = value; }
    }

    private string GetOperationText(OperationType operation)
    {
        switch (operation)
        {
            case OperationType.Minus:
                return "-";
            case OperationType.Plus:
                return "+";
            case OperationType.Multiply:
                return "X";
            default:
                return string.Empty;
        }
    }

    public void GenerateRandomOperation()
    {
        // Enum.GetValues returns all three values, so Next(3) picks 0, 1 or 2 with equal chance.
        var operationTypes = Enum.GetValues(typeof (OperationType));
        currOperation = (MathOperation.OperationType)operationTypes.GetValue(new System.Random().Next(operationTypes.Length));
    }

    /// <summary>
    /// With Multiply, 3 and 4 this gives "3 X 4".
    /// </summary>
    public string GetOperationQuestion(int left, int right)
    {
        return string.Format("{0} {1} {2}", left, GetOperationText(currOperation), right);
    }

    /// <summary>
    /// Minus can give negatives, so 2 and 5 give -3; -1 is returned only for a value outside the
    /// enum.
    /// </summary>
    public int GetOperationAnswer(int left, int right)
    {
        switch (currOperation)
        {
            case OperationType.Minus:
                return left - right;
            case OperationType.Plus:
                return left + right;
            case OperationType.Multiply:
                return left*right;
            default:
                return -1;
        }
    }

}
