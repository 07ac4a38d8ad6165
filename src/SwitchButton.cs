/*
 * Two-state toggle that shows one of two GameObjects according to isOn. A pointer click flips the
 * state, updates the objects and raises onValueChanged, while setting IsOn from code updates them
 * without raising it. Under ExecuteInEditMode, Update keeps the objects matching the serialized
 * field while editing outside play mode.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class SwitchButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    GameObject switchOn;

    [SerializeField]
    GameObject switchOff;

    [SerializeField]
    bool isOn;

    public Action<bool> onValueChanged;

    public GameObject SwitchOn
    {
        get { return switchOn; }
        set { switchOn = value; }
    }

    public GameObject SwitchOff
    {
        get { return switchOff; }
        set { switchOff = value; }
    }

    public bool IsOn
    {
        get { return isOn; }
        set
        {
            isOn = value;
            SetSwitch (value);
        }
    }

    public void OnPointerClick (PointerEventData eventData)
    {
        isOn = !isOn;
        SetSwitch (isOn);
        onValueChanged.TryCall (isOn);
    }

    private void SetSwitch (bool value)
    {
        if (SwitchOn != null) {
            SwitchOn.SetActive (value);
        }

        if (SwitchOff != null) {
            SwitchOff.SetActive (!value);
        }
    }

    private void Update ()
    {
        if (Application.isEditor && !Application.isPlaying) {
            SetSwitch (isOn);
        }
    }
}
