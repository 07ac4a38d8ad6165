/*
 * A plus/minus stepper that holds an int Value between minValue and maxValue and mirrors it into a
 * Text. Start wires both buttons once. Each click steps within the inclusive bounds and then
 * reports Value through OnValueChanged, even when a bound blocked the step. Reset applies new
 * bounds and a value directly, without clamping or notifying.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class NumericTextBox : MonoBehaviour
    {
        [SerializeField]
        Button addBtn;
        [SerializeField]
        Button subtractBtn;
        [SerializeField]
        Text text;
        [SerializeField]
        int minValue;
        /// <summary>
        /// Upper bound used until Reset replaces it.
        /// </summary>
        [SerializeField]
        int maxValue = 100;
        public Action<int> OnValueChanged;

        public Button AddBtn
        {
            get
            {
                return this.addBtn;
            }

            set
            {
                this.addBtn = value;
            }
        }

        public Button SubtractBtn
        {
            get
            {
                return this.subtractBtn;
            }

            set
            {
                this.subtractBtn = value;
            }
        }

        public Text Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// Only the button handlers enforce the bounds, so assigning Value directly can leave it
        /// outside them and does not update the text.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// value is not clamped to the new range. Reset(150, 100) shows 150, and the add button
        /// then does nothing until subtract brings Value below 100.
        /// </summary>
        public void Reset(int value,int maxValue,int minValue = 0)
        {
            this.maxValue = maxValue;
            this.minValue = minValue;
            Value = value;
            SetText();
        }

        // Use this for initialization
        void Start()
        {
            SetText();
            // Either button may be left unassigned.
            if (this.addBtn)
            {
                this.addBtn.onClick.AddListener(() =>
                {
                    // With maxValue 100 and Value 100, a click leaves 100 but still calls
                    // OnValueChanged with 100.
                    if (this.Value < this.maxValue)
                    {
                        this.Value++;
                        SetText();
                    }
                    OnValueChanged.TryCall(Value);
                });
            }
            if (this.subtractBtn)
            {
                this.subtractBtn.onClick.AddListener(() =>
                {
                    if (this.Value > this.minValue)
                    {
                        this.Value--;
                        SetText();
                    }
                    OnValueChanged.TryCall(Value);
                });
            }
        }

        private void SetText()
        {
            if (text)
            {
                text.text = Value.ToString();
            }
           
        }
    }
}
