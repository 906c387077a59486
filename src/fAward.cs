/// <summary>
/// Named by the game's fields and lists; no script here reads a member of it yet.
/// </summary>
public class fAward
{
}
