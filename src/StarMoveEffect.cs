/*
 * Flies stars from their start positions to a target with rotation and shrinking, then hides them
 * and puts them back. Awake records each star's world position. Play shows the first starNum
 * stars, and each starts its tweens after 0.3 s. CallBack resets every star at once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class StarMoveEffect : MonoBehaviour
{
    const float duration = 1.2f;
    const float scale = 0.7f;
    
    public List<GameObject> stars;

    public GameObject target;
    
    /// <summary>
    /// World positions captured in Awake, index-aligned with stars; CallBack restores from them.
    /// </summary>
    List<Vector3> orginalPositions = new List<Vector3>();
    
    void Awake() {
        stars.ForEach(x => x.SetActive(false));
        
        for (int i = 0; i < stars.Count; i++)
        {
            Vector3 p = stars[i].transform.position;
            orginalPositions.Add(p);
        }
    }


    /// <summary>
    /// starNum must not exceed stars.Count. In arena mode, stars are laid out centred at x =
    /// -45(n-1) + 90i; for example, three stars sit at -90, 0 and 90.
    /// </summary>
    public void Play(int starNum, bool isArena = false)
    {
        for (int i = 0; i < starNum; i++)
        {
            if (isArena)
            {
                stars[i].transform.localPosition = new Vector2(-45 * (starNum - 1) + 90 * i, stars[i].transform.localPosition.y);
            }
            stars[i].SetActive(true);
            StartCoroutine(Move(i));
        }
    }

    IEnumerator Move(int index)
    {
        yield return new WaitForSeconds(0.3f);
        // The move and scale tweens both call CallBack when done. All stars share one duration, so
        // the first completion hides and resets every star together.
        stars[index].transform.DOLocalMove(target.transform.localPosition, duration).OnComplete(CallBack);
        stars[index].transform.DORotate(new Vector3(0, 0, 360), duration, RotateMode.FastBeyond360);
        stars[index].transform.DOScale(new Vector3(scale, scale, 1), duration).OnComplete(CallBack);
    }

    public void CallBack()
    {
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].SetActive(false);
            stars[i].transform.position = orginalPositions[i];
            stars[i].transform.localScale = Vector3.one;
        }
    }
}
