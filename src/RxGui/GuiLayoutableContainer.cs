/*
 * Provides three GuiContainer variants whose DrawGui wraps the base child loop in a GUILayout
 * group. The groups are a horizontal row, a vertical column, or a fixed area given by a Rect. Each
 * Begin call is matched by its End in a finally block, so the layout stack stays balanced even
 * when a child throws.
 */
using System.Collections.Generic;

using UnityEngine;

namespace RxGui
{
    /// <summary>指定したレイアウトを実施する GuiContainer の実装クラスです。</summary>
    public class GuiHorizontalContainer : GuiContainer
    {
        public GuiHorizontalContainer()
        {
        }

        public GuiHorizontalContainer(params IGuiDrawable[] children)
            : base(children)
        {
        }

        public GuiHorizontalContainer(IEnumerable<IGuiDrawable> children)
            : base(children)
        {
        }

        public override void DrawGui()
        {
            GUILayout.BeginHorizontal();
            try
            {
                base.DrawGui();
            }
            finally
            {
                GUILayout.EndHorizontal();
            }
        }
    }

    /// <summary>指定したレイアウトを実施する GuiContainer の実装クラスです。</summary>
    public class GuiVerticalContainer : GuiContainer
    {
        public GuiVerticalContainer()
        {
        }

        public GuiVerticalContainer(params IGuiDrawable[] children)
            : base(children)
        {
        }

        public GuiVerticalContainer(IEnumerable<IGuiDrawable> children)
            : base(children)
        {
        }

        public override void DrawGui()
        {
            GUILayout.BeginVertical();
            try
            {
                base.DrawGui();
            }
            finally
            {
                GUILayout.EndVertical();
            }
        }
    }

    /// <summary>指定したレイアウトを実施する GuiContainer の実装クラスです。</summary>
    public class GuiAreaContainer : GuiContainer
    {
        private Rect rect;

        /// <summary>
        /// The base constructor that takes no arguments starts an empty list, so children must be
        /// added afterwards through Children or AddGuiTo.
        /// </summary>
        public GuiAreaContainer(Rect rect)
        {
            this.rect = rect;
        }

        public override void DrawGui()
        {
            // BeginArea confines the children's layout to rect, so their GUILayout positions are
            // measured from its top-left corner.
            GUILayout.BeginArea(rect);
            try
            {
                base.DrawGui();
            }
            finally
            {
                GUILayout.EndArea();
            }
        }
    }

}
