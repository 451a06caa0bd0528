/*
 * Builds a tab control from an array of pages. A GuiRadioButton made from the page titles acts as
 * the tab strip, and its selected index picks the page that is drawn below it. The strip can be
 * hidden while the selected page is still drawn. Disposing the control disposes each page, and
 * each page disposes its drawable if that drawable is disposable.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;

namespace RxGui
{
    public class GuiTabControl : IDisposableGuiDrawable
    {
        private GuiTabPage[] tabPages;
        private GuiRadioButton tabs;

        private bool showTabs = true;

        public GuiTabControl(GuiTabPage[] tabPages)
        {
            if (tabPages == null)
                throw new ArgumentNullException("tabPages");

            this.tabPages = tabPages;
            // Titles are read once here, so strip index i always maps to tabPages[i]. A later
            // change to the array's entries does not relabel the tabs.
            this.tabs = new GuiRadioButton(tabPages.Select(page => page.Text).ToArray());
        }

        public GuiTabPage[] TabPages
        {
            get { return tabPages; }
        }

        public IReactiveProperty<int> SelectedIndex
        {
            get { return tabs.SelectedIndex; }
        }

        public bool ShowTabs
        {
            get { return showTabs; }
            set { showTabs = value; }
        }

        public void DrawGui()
        {
            if (showTabs)
                tabs.DrawGui();

            // ElementAtOrDefault returns null for an index outside the array, such as 5 with three
            // pages, so nothing is drawn and no exception is thrown.
            var selected = tabPages.ElementAtOrDefault(tabs.SelectedIndex.Value);
            if (selected != null)
            {
                selected.DrawGui();
            }
        }

        private bool isDiposed;

        public void Dispose()
        {
            if (isDiposed) return;

            isDiposed = true;

            foreach (var page in this.tabPages)
            {
                page.Dispose();
            }
        }
    }

    public class GuiTabPage : IGuiDrawable, IDisposable
    {
        private string text;
        private IGuiDrawable drawable;

        public GuiTabPage(string text, IGuiDrawable drawable)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (drawable == null)
                throw new ArgumentNullException("drawable");

            this.text = text;
            this.drawable = drawable;
        }

        public string Text
        {
            get { return text; }
        }

        public IGuiDrawable Drawable
        {
            get { return drawable;}
        }

        public void DrawGui()
        {
            drawable.DrawGui();
        }

        private bool isDiposed;

        public void Dispose()
        {
            if (isDiposed) return;

            isDiposed = true;

            // Only a drawable that implements IDisposable is disposed; any other drawable is left
            // as it is.
            var disposable = drawable as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
