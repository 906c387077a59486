using System.Collections.Generic;

/// <summary>
/// The sides of the next fight: the player's heroes and the waves of monsters still to come.
/// </summary>
public static class FightUtil
{
    public static List<PlayHero> MyHeros;
    public static List<List<PlayHero>> MonsterHeros;
}
