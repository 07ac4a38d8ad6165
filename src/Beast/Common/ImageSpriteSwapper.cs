/*
 * Swaps an Image's sprite by a state key. Any object assigned to state is turned into text with
 * ToString and matched against the serialized state names, so an int quality of 2 selects the
 * entry named "2".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    [Serializable]
    public class SwapperState
    {
        public string state;
        public Sprite sprite;
    }

    public class ImageSpriteSwapper : MonoBehaviour
    {
        
        [SerializeField]
        private Image image;

        [SerializeField]
        private List<SwapperState> states;


        /// <summary>
        /// Starts as boxed 0 without applying a sprite, so the image keeps its prefab sprite until
        /// state is first set.
        /// </summary>
        private object _state = 0;


        private void RefreshState(string value)
        {
            if (image != null)
            {
                var result = this.states.Find(x => x.state == value);
                // With no matching name, or no Image assigned, the sprite stays as it was while
                // the stored state still changes. If names repeat, the first match wins.
                if (result!=null)
                {
                    image.sprite = result.sprite;
                }
            }
        }

        public object state
        {
            set
            {
                // state must not be set to null, since ToString is called on it before anything is
                // stored.
                this.RefreshState(value.ToString());
                _state = value;
            }
            get
            {
                return _state;
            }

        }
    }
}
