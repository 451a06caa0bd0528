/*
 * A pop-up dialog with one confirm button. Initialize fills the title, description and button
 * texts, wires up the button and collapses the background to zero scale. Show and Close tween that
 * scale up or down with DOTween, then raise a shown or closed event. Each event goes out through a
 * subject that its AsObservable method creates on first call, so nothing is emitted until someone
 * has subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using ObdeNex.AttributeLoader;
using DG.Tweening;


    public class OneButtonDialog : AttributeLoaderBaseBehaviour {
        [SerializeField] private bool autoShow = false;
        [SerializeField] protected bool autoClose;
        [SerializeField] private bool autoDestroy = false;

        [ChildComponent(Name = "Ok")]
        private Button okButton;

        [ChildComponent(Name = "OkLabel")]
        private Text okLabel;

        [ChildComponent(Name = "Title")]
        private Text titleLabel;

        [ChildComponent(Name = "Description")]
        private Text descriptionLabel;

        [ChildComponent(Name = "Background")]
        private GameObject background;

        /// <summary>
        /// OkAsObservable creates this on its first call; while it is null, clicks raise no event.
        /// </summary>
        private Subject<Unit> ok;

        private Subject<Unit> showed;
        private Subject<Unit> closed;

        /// <summary>
        /// Duration in seconds of both the opening and closing scale tweens; Initialize overwrites
        /// it and defaults it to 0.5.
        /// </summary>
        float scaleSpeed = 0.5f;

        public void Initialize(string title, string description, string ok, float scaleSpeed = 0.5f) {
            titleLabel.text = title;
            descriptionLabel.text = description;
            okLabel.text = ok;
            this.scaleSpeed = scaleSpeed;

            // The ok event fires before Close starts, so subscribers see the click while the
            // dialog is still fully open.
            okButton.OnClickAsObservable().Subscribe(_ => {
                OnOk();
                if (autoClose) Close();
            }).AddTo(this);

            background.transform.localScale = Vector3.zero;
        }

        private void Start()
        {
            if (autoShow) Show();
        }

        public void Show()
        {
            var t = background.transform.DOScale(Vector3.one, scaleSpeed);
            t.OnComplete(() => OnShowed());
        }

        public void Close()
        {
            var t = background.transform.DOScale(Vector3.zero, scaleSpeed);
            t.OnComplete(() =>
            {
                OnClosed();
                // Destruction waits for the close tween to finish, so the shrink animation stays
                // visible.
                if (autoDestroy) Destroy(gameObject);
            });
        }

        void OnShowed() { if (showed != null) showed.OnNext(Unit.Default); }
        public IObservable<Unit> ShownAsObservable() { return showed ?? (showed = new Subject<Unit>()); }

        void OnClosed() { if (closed != null) closed.OnNext(Unit.Default); }
        public IObservable<Unit> ClosedAsObservable() { return closed ?? (closed = new Subject<Unit>()); }

        private void OnOk()
        {
            if (ok != null) { ok.OnNext(Unit.Default); }
        }

        public IObservable<Unit> OkAsObservable()
        {
            return ok ?? (ok = new Subject<Unit>());
        }
    }
