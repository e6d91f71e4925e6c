// Stand-in for TextMeshPro's dropdown, which can't be had here: only the members that src/ calls,
// and the options' texts that its host shows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        private int mValue;

        public int value
        {
            get { return mValue; }
            set { SetValueWithoutNotify(value); }
        }

        // As in the real control, the chosen index stays within the options.
        public void SetValueWithoutNotify(int input)
        {
            if (options.Count > 0)
            {
                mValue = Math.Clamp(input, 0, options.Count - 1);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            mValue = 0;
        }

        public void AddOptions(List<string> optionList)
        {
            foreach (string text in optionList)
            {
                options.Add(new OptionData(text));
            }
        }
    }
}
