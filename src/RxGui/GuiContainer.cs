/*
 * Keeps an ordered list of drawables and draws them one after another in list order on each
 * DrawGui call. Dispose passes disposal down to every child that implements IDisposable. The same
 * list backs both the interface's ICollection view and the public List, so a child added through
 * either view, or through AddGuiTo, is drawn on the next pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RxGui
{
    /// <summary>複数の描画イベントを保持できるコンテナの実装クラスです。</summary>
    public class GuiContainer : IGuiContainer, IDisposableGuiDrawable
    {
        private List<IGuiDrawable> children;

        /// <summary>初期化します。</summary>
        public GuiContainer()
        {
            children = new List<IGuiDrawable>();
        }

        /// <summary>指定した描画イベントを持ったインスタンスを初期化します。</summary>
        public GuiContainer(params IGuiDrawable[] children)
            : this((IEnumerable<IGuiDrawable>)children)
        {
        }

        /// <summary>指定したコレクションを持ったインスタンスを初期化します。</summary>
        public GuiContainer(IEnumerable<IGuiDrawable> children)
        {
            if (children == null)
                throw new ArgumentNullException("children");

            // The input is copied into a new list, so later changes to the caller's collection do
            // not reach this container; the params constructor also ends up here.
            this.children = new List<IGuiDrawable>(children);
        }

        ICollection<IGuiDrawable> IGuiContainer.Children
        {
            get { return this.children; }
        }

        /// <summary>現在保持している描画イベントのコレクションを取得します。</summary>
        public List<IGuiDrawable> Children
        {
            get { return this.children; }
        }

        public virtual void DrawGui()
        {
            // Children must not be added or removed while a draw is running, because List
            // enumeration throws if the list changes during the loop.
            foreach (var drawable in this.children)
            {
                drawable.DrawGui();
            }
        }

        private bool isDiposed;

        public void Dispose()
        {
            // Repeated calls return here, so this container calls each child's Dispose at most
            // once.
            if (isDiposed) return;

            isDiposed = true;

            foreach (var child in this.children)
            {
                // Children that are not disposable are skipped rather than causing an error.
                var disposable = child as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
    }
}
