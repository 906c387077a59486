// Stand-in for the DG.Tweening library: the game's scripts name the namespace and use none of its members,
// so it holds one empty type for the namespace to exist.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
