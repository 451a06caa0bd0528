/*
 * Draws its children inside a GUILayout scroll view whose offset, returned on each pass, is kept
 * for the next one.
 */
using System.Collections.Generic;

using UnityEngine;

namespace RxGui
{
    /// <summary>子の描画イベントをスクロールビューの中に並べるコンテナです。スクロール位置は自分で保持します。</summary>
    public class GuiPanel : GuiContainer
    {
        private Vector2 scrollPosition;

        public GuiPanel()
        {
        }

        public GuiPanel(IEnumerable<IGuiDrawable> children)
            : base(children)
        {
        }

        public override void DrawGui()
        {
            this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition);
            try
            {
                base.DrawGui();
            }
            finally
            {
                // This sits in finally so that Begin and End stay paired even when a child throws.
                GUILayout.EndScrollView();
            }
        }
    }
}
