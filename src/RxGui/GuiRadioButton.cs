/*
 * Draws a row of buttons, one per option, and stores the index of the last clicked button in a
 * reactive property that other code can read or subscribe to. The selected button gets a black
 * background, and GUI.backgroundColor is put back to its earlier value at the end.
 */
using System;

using UnityEngine;
using UniRx;

namespace RxGui
{
    /// <summary>ラジオボタン風な描画イベントです。</summary>
    public class GuiRadioButton : IGuiDrawable
    {
        private string[] options;
        private ReactiveProperty<int> selectedIndex;

        /// <summary>指定したオプションからなるインスタンスを初期化します。</summary>
        public GuiRadioButton(string[] options)
        {
            if (options == null)
                throw new ArgumentNullException("options");

            this.options = options;
            // The index starts at 0, so the first option appears selected; an index outside the
            // array highlights no button.
            this.selectedIndex = new ReactiveProperty<int>();
        }

        /// <summary>オプションのリストを取得します。</summary>
        public string[] Options
        {
            get { return options; }
        }

        /// <summary>選択しているオプションの番号を取得します。</summary>
        public IReactiveProperty<int> SelectedIndex
        {
            get { return selectedIndex; }
        }

        public void DrawGui()
        {
            if (options == null)
                return;

            var tmp = GUI.backgroundColor;

            GUILayout.BeginHorizontal();

            for (int i = 0; i < options.Length; i++)
            {
                if (i == selectedIndex.Value)
                {
                    GUI.backgroundColor = Color.black;
                }
                else
                {
                    // Each button resets to the saved color, so the black background does not
                    // carry over to the buttons after the selected one.
                    GUI.backgroundColor = tmp;
                }

                if (GUILayout.Button(options[i]))
                {
                    selectedIndex.Value = i;
                }
            }
            
            GUILayout.EndHorizontal();

            GUI.backgroundColor = tmp;
        }
    }

}
