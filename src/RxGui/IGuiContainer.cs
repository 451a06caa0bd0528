/*
 * Declares only the collection that holds a container's child drawables.
 */
using System.Collections.Generic;

namespace RxGui
{
    /// <summary>描画イベントを登録できるコンテナです。描画はしません (実装側が行います)。</summary>
    public interface IGuiContainer
    {
        ICollection<IGuiDrawable> Children { get; }
    }
}
