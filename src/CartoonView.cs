/*
 * Loads the Home scene when the continue button is clicked or after 17.7 seconds, whichever comes
 * first, while the text pulses.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CartoonView : MonoBehaviour
{
    [SerializeField]
    private Button contineBtn;
    [SerializeField]
    private Text text;
    private const float duration = 17.7f;

    void Awake()
    {
        contineBtn.onClick.AddListener(GoToHome);
        StartCoroutine(DelayCall());
        ShowTextEffect();
    }

    IEnumerator DelayCall()
    {
        yield return new WaitForSeconds(duration);
        GoToHome();
    }

    private void ShowTextEffect()
    {
        var seq = DOTween.Sequence();
        // Fades the text to half alpha over one second and back over one second, 999 times.
        seq.Append(text.DOColor(new Color(1, 1, 1, 0.5f), 1)).Append(text.DOColor(Color.white, 1)).SetLoops(999).Play();
    }

    private void GoToHome()
    {
        // Stops the timed coroutine so a button press does not leave a second Home load pending.
        StopAllCoroutines();
        SceneManager.LoadScene("Home");     
    }   
}
