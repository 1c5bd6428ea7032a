// Stand-in for the DOTween package: the namespace only (the scripts import it but call nothing).
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
