/*
 * Extends the one-button dialog with a cancel button. Initialize sets its label, and a click
 * raises a cancel event and, when autoClose is set, closes the dialog the same way the ok button
 * does.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using ObdeNex.AttributeLoader;


    public class TwoButtonDialog : OneButtonDialog {
        [ChildComponent(Name = "Cancel")]
        private Button cancelButton;

        [ChildComponent(Name = "CancelLabel")]
        private Text cancelLabel;
        

        private Subject<Unit> cancel;

        public void Initialize(string title, string description,
            string ok, string cancel)
        {

            // The base Initialize runs first, so the ok button and the zero-scale background are
            // set up with the default 0.5 s scale speed.
            base.Initialize(title, description, ok);

            cancelLabel.text = cancel;

            // Button tasks
            
            cancelButton.OnClickAsObservable().Subscribe(_ => {
                OnCancel();
                if (autoClose) Close();
            }).AddTo(this);
        }
        
        private void OnCancel()
        {
            if (cancel != null) { cancel.OnNext(Unit.Default); }
        }

        public IObservable<Unit> CancelAsObservable()
        {
            return cancel ?? (cancel = new Subject<Unit>());
        }
    }
