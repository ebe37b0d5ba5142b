/// <summary>
/// Declares no fields or methods of its own.
/// </summary>
public class RBEEntry
{
}
