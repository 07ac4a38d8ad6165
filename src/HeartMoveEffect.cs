/*
 * Flies a heart from where it rests to the target and then calls back; the arena and world battles
 * start from that callback. The heart is hidden and put back when the flight ends.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class HeartMoveEffect : MonoBehaviour
{
    const float duration = 0.6f;

    public GameObject heart;

    public GameObject target;

    public void Play(Action onComplete)
    {
        var origin = heart.transform.localPosition;
        heart.SetActive(true);
        heart.transform.DOLocalMove(target.transform.localPosition, duration).OnComplete(() =>
        {
            heart.SetActive(false);
            heart.transform.localPosition = origin;
            onComplete.TryCall();
        });
    }
}
