/*
 * Gathers factories and combinators that build IGuiDrawable values from delegates. Leaf controls
 * call GUILayout or GUI inside a closure, and combinators such as Concat, Horizontal, DisableWhile
 * and HideWhile wrap another drawable's DrawGui call in a new closure. Most builders end in
 * Create, which stores the action in AnonymousGuiDrawable, so nothing is drawn until DrawGui runs.
 * Delegate arguments such as text or predicate functions are run again on every pass. Controls
 * bound to reactive properties read the current Value and write the result back on each pass.
 * Unity only accepts GUILayout calls while it handles OnGUI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

namespace RxGui
{
    /// <summary>GuiDrawEvent の拡張メソッドを集めたクラスです。</summary>
    public static class GuiDrawable
    {
        /// <summary>指定したパネルに描画イベントを登録します。</summary>
        public static GuiPanel ToPanel(this IEnumerable<IGuiDrawable> source)
        {
            return new GuiPanel(source);
        }

        /// <summary>指定したコンテナに描画イベントを登録します。</summary>
        public static IGuiContainer ToContainer(this IEnumerable<IGuiDrawable> source)
        {
            return new GuiContainer(source);
        }

        /// <summary>指定したコンテナへ自分自身を登録します。</summary>
        public static T AddGuiTo<T>(this T source, IGuiContainer container) where T : IGuiDrawable
        {
            // Returns source unchanged, so calls can be chained while the drawable is also
            // registered. With a list-backed container such as GuiContainer, adding the same
            // instance twice makes it draw twice per pass.
            if (source == null)
                throw new ArgumentNullException("source");

            if (container == null)
                throw new ArgumentNullException("container");

            container.Children.Add(source);

            return source;
        }

        /// <summary>
        /// Wraps the drawable as a page titled text; GuiTabPage's constructor throws if text or
        /// source is null.
        /// </summary>
        public static GuiTabPage ToTabPage(this IGuiDrawable source, string text)
        {
            return new GuiTabPage(text, source);
        }

        // more static factory method.

        /// <summary>指定したアクションの呼び出しを保持した描画イベントを作成します。</summary>
        public static IGuiDrawable Create(Action drawGui)
        {
            // AnonymousGuiDrawable rejects a null action here, when the drawable is built, rather
            // than on the first draw.
            return new AnonymousGuiDrawable(drawGui);
        }

        public static IDisposableGuiDrawable Create(Action drawGui, Action dispose)
        {
            // Both actions are required, and the returned object runs dispose only once however
            // many times Dispose is called.
            return new AnonymousDisposableGuiDrawable(drawGui, dispose);
        }

        /// <summary>指定した描画コールバックのラッパーとして動作する描画イベントを作成します。</summary>
        public static IGuiDrawable Create(Func<IGuiDrawable> drawable)
        {
            // The factory runs on every draw and its result is drawn at once, so a different
            // drawable can be chosen each pass. A null factory is not rejected here because the
            // lambda itself is never null; it surfaces as an exception when drawing.
            return new AnonymousGuiDrawable(() => drawable().DrawGui());
        }

        /// <summary>何もしない描画イベントを作成します。</summary>
        public static IGuiDrawable Empty()
        {
            // The action has an empty body, so DrawGui on the result does nothing. It can stand in
            // wherever a drawable is required.
            return GuiDrawable.Create(() => { });
        }

        /// <summary>指定したテキストを表示する Label 用描画イベントを作成します。</summary>
        public static IGuiDrawable Label(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            // The fixed string is wrapped in a function that returns it, so both Label overloads
            // share one drawing path.
            return GuiDrawable.Label(() => { return text; });
        }

        /// <summary>指定したテキストを表示する Label 用描画イベントを作成します。</summary>
        public static IGuiDrawable Label(Func<string> text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            return Create(() =>
                           {
                               // text() is called on each draw, so a function whose result changes
                               // shows the latest text every frame.
                               GUILayout.Label(text());
                           });
        }

        public static IGuiDrawable Button(string text, Action onClick)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            // onClick is null-checked by the Func overload this call forwards to.
            return GuiDrawable.Button(() => { return text; }, onClick);
        }

        public static IGuiDrawable Button(Func<string> text, Action onClick)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (onClick == null)
                throw new ArgumentNullException("onClick");

            return Create(() =>
                           {
                               // GUILayout.Button returns true on the pass in which the button is
                               // clicked, so onClick runs inside that GUI pass.
                               if (GUILayout.Button(text()))
                                   onClick();
                           });
        }

        public static IGuiDrawable Toggle(IReactiveProperty<bool> property, Func<string> label)
        {
            if (property == null)
                throw new ArgumentNullException("property");

            if (label == null)
                throw new ArgumentNullException("label");

            return Create(() =>
                          {
                              // Reads the current value, lets Unity draw the toggle, and assigns
                              // the result back on every pass, even when nothing changed; whether
                              // subscribers see an unchanged assignment depends on the property
                              // implementation.
                              property.Value = GUILayout.Toggle(property.Value, label());
                          });
        }

        public static IGuiDrawable Slider(IReactiveProperty<float> position, float leftValue, float rightValue)
        {
            if (position == null)
                throw new ArgumentNullException("position");

            return Create(() =>
                           {
                               // Follows the same read-then-write pattern as Toggle. leftValue and
                               // rightValue are captured when the drawable is built.
                               position.Value = GUILayout.HorizontalSlider(position.Value, leftValue, rightValue);
                           });
        }

        public static IGuiDrawable Box(Rect rect, string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            return Create(() =>
                          {
                              // GUI.Box places itself by the absolute rect rather than by layout,
                              // so surrounding Horizontal or Vertical groups do not position it.
                              GUI.Box(rect, text);

                          });
        }

        public static IGuiDrawable Matrix(Matrix4x4 matrix)
        {
            return Create(() =>
                          {
                              // GUI.matrix stays set after this drawable runs, so everything drawn
                              // after it in the same pass is transformed as well; its position
                              // inside a Concat or container therefore matters.
                              GUI.matrix = matrix;
                          });
        }

        public static IGuiDrawable AsGuiDrawable(this IGuiDrawable source)
        {
            // Returns the same instance typed as the interface, without wrapping it; a null source
            // comes back as null.
            return source;
        }

        public static IGuiDrawable Concat(this IGuiDrawable first, IGuiDrawable second)
        {
            if (first == null)
                throw new ArgumentNullException("first");

            if (second == null)
                throw new ArgumentNullException("second");

            // first always draws before second, so inside a horizontal or vertical group first
            // appears to the left of second or above it.
            return GuiDrawable.Create(() =>
                                      {
                                          first.DrawGui();
                                          second.DrawGui();
                                      });
        }

        public static IGuiDrawable Horizontal(this IGuiDrawable source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            return GuiDrawable.Create(() =>
                                      {
                                          GUILayout.BeginHorizontal();
                                          // The finally keeps Begin and End paired even if the
                                          // child throws, so Unity's layout stack is not left with
                                          // an open group.
                                          try
                                          {
                                              source.DrawGui();
                                          }
                                          finally
                                          {
                                              GUILayout.EndHorizontal();
                                          }
                                      });
        }

        public static IGuiDrawable Vertical(this IGuiDrawable source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            return GuiDrawable.Create(() =>
                                      {
                                          // Uses the same try/finally pairing as Horizontal, but
                                          // opens a vertical group.
                                          GUILayout.BeginVertical();
                                          try
                                          {
                                              source.DrawGui();
                                          }
                                          finally
                                          {
                                              GUILayout.EndVertical();
                                          }
                                      });
        }

        public static IGuiDrawable Disable(this IGuiDrawable source)
        {
            // The predicate always returns true, so the source is drawn disabled on every pass.
            return source.DisableWhile(() => true);
        }

        public static IGuiDrawable DisableWhile(this IGuiDrawable source, Func<bool> predicate)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (predicate == null)
                throw new ArgumentNullException("predicate");

            return GuiDrawable.Create(() =>
                                      {
                                          // The predicate is evaluated again on each draw, so the
                                          // disabled state can change from frame to frame.
                                          if (predicate())
                                          {
                                              // The previous GUI.enabled is saved and restored, so
                                              // nesting works. If an outer wrapper already set
                                              // false, the inner one saves false and restores
                                              // false, and the outer disable stays in force
                                              // afterwards.
                                              var tmp = GUI.enabled;
                                              GUI.enabled = false;
                                              try
                                              {
                                                  source.DrawGui();
                                              }
                                              finally
                                              {
                                                  GUI.enabled = tmp;
                                              }
                                          }
                                          else
                                          {
                                              // GUI.enabled is left as the caller set it, so an
                                              // enclosing disable still applies here.
                                              source.DrawGui();
                                          }
                                      });
        }

        public static IGuiDrawable Hide(this IGuiDrawable source)
        {
            return source.HideWhile(() => true);
        }

        public static IGuiDrawable HideWhile(this IGuiDrawable source, Func<bool> predicate)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (predicate == null)
                throw new ArgumentNullException("predicate");

            return Create(() =>
                          {
                              // A hidden source is skipped entirely, so its GUILayout calls are
                              // never made. It then takes no layout space, and none of its
                              // delegates run.
                              if (!predicate())
                              {
                                  source.DrawGui();
                              }
                          });
        }

        public static IDisposableGuiDrawable ToDisposable(this IGuiDrawable drawable, Action dispose)
        {
            // The wrapper runs only the given dispose action; the wrapped drawable's own Dispose,
            // if it has one, is not called.
            return Create(() => drawable.DrawGui(), dispose);
        }

        public static IDisposableGuiDrawable ToDisposable(this IGuiDrawable drawable, IDisposable disposable)
        {
            // Disposing the result disposes the given IDisposable, at most once. This ties
            // something like a subscription to the drawable's lifetime.
            return drawable.ToDisposable(() => disposable.Dispose());
        }

        /// <summary>描画コールバックをデリゲートで指定するクラスです。</summary>
        private class AnonymousGuiDrawable : IGuiDrawable
        {
            private Action drawGui;

            public AnonymousGuiDrawable(Action drawGui)
            {
                if (drawGui == null)
                    throw new ArgumentNullException("drawGui");

                this.drawGui = drawGui;
            }

            public void DrawGui()
            {
                drawGui();
            }
        }

        /// <summary>
        /// Pairs a draw action with a cleanup action; the isDisposed flag limits the cleanup to a
        /// single run.
        /// </summary>
        private class AnonymousDisposableGuiDrawable : IDisposableGuiDrawable
        {
            private Action drawGui;
            private Action dispose;
            private bool isDisposed;

            public AnonymousDisposableGuiDrawable(Action drawGui, Action dispose)
            {
                if (drawGui == null)
                    throw new ArgumentNullException("drawGui");

                if (dispose == null)
                    throw new ArgumentNullException("dispose");

                this.drawGui = drawGui;
                this.dispose = dispose;
            }

            public void DrawGui()
            {
                drawGui();
            }

            public void Dispose()
            {
                if (isDisposed)
                    return;

                // The flag is set before dispose runs. A re-entrant Dispose call from inside the
                // action therefore returns early, and an action that throws is not run again.
                isDisposed = true;

                dispose();
            }
        }
    }

}
