// Stand-in for DOTween's DG.Tweening namespace. The game's room views import it but call none of its members
// (their movements run through Animator clips and iTween), so only the library's entry class is declared.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
