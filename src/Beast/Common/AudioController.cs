/*
 * Exposes toggle entry points for music and sound effects; the music toggle forwards to
 * OnSetBgmSwitch.
 */
using System;
using UnityEngine;

namespace Beast.Common
{	
	public class AudioController : MonoBehaviour
	{
        public System.Action OnSetBgmSwitch;

        public System.Action OnSetSeSwitch;

        public void SetBgmSwitch()
        {
            OnSetBgmSwitch();
        }

        public void SetSeSwitch()
        {
        }
	}
}
