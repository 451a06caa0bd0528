/*
 * Two draw contracts: one with DrawGui alone, and one that can also be disposed.
 */
using System;

namespace RxGui
{
    /// <summary>OnGUI の中で描画を行う描画イベントです。</summary>
    public interface IGuiDrawable
    {
        void DrawGui();
    }

    /// <summary>破棄できる描画イベントです。</summary>
    public interface IDisposableGuiDrawable : IGuiDrawable, IDisposable
    {
    }
}
