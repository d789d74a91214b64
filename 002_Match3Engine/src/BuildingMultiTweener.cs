/*
 * Wraps several DOTween tweens as one building animation, so Play and Kill reach every tween in
 * array order.
 */
using DG.Tweening;

public class BuildingMultiTweener : IBuildingAnimation
{
    private Tween[] _tweens;

    public BuildingMultiTweener(Tween[] tweens)
    {
        _tweens = tweens;
    }

    public void Kill()
    {
        for (int i = 0; i < _tweens.Length; i++)
        {
            _tweens[i].Kill();
        }
    }

    public void Play()
    {
        for (int i = 0; i < _tweens.Length; i++)
        {
            _tweens[i].Play();
        }
    }
}
