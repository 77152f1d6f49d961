/// <summary>
/// Stage indices 0 to 2; Max equals 3, the stage count.
/// </summary>
public enum eStage
{
    Num1 = 0,
    Num2,
    Num3,
    Max,
}
