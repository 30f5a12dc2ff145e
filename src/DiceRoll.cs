/// <summary>
/// An empty class with no fields, methods or constructor.
/// </summary>
public class DiceRoll
{
}
