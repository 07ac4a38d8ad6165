using UnityEngine;
using UnityEngine.UI;

public class CopyrightText : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Text>().text = string.Format("Copyright © 2017 PrineLor Ltd v{0}",Application.version);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
