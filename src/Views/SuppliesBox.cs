/*
 * Drops a supplies box to local y -640 over 2 s while scaling it to full size. After a 0.25 s
 * pause it swaps the closed object for the open one and fires finished, about 2.25 s after Start.
 */
using System;
using UnityEngine;
using UniRx;
using DG.Tweening;

namespace Views
{
    public class SuppliesBox : MonoBehaviour
    {
        [SerializeField] private GameObject open;
        [SerializeField] private GameObject close;
        /// <summary>
        /// Created on the first FinishedAsObservable call; subscribe before the drop ends or the
        /// event is missed.
        /// </summary>
        private Subject<Unit> finished;

        void Start()
        {
            var move = transform.DOLocalMoveY(-640f, 2f).SetEase(Ease.Linear);
            transform.DOScale(Vector3.one, 2f);
            move.OnComplete(() => {
                Observable.Timer(TimeSpan.FromSeconds(0.25)).Subscribe(_ => {
                    close.SetActive(false);
                    open.SetActive(true);
                    OnFinished();
                }).AddTo(this);
            });
        }

        private void OnFinished()
        {
            if (finished != null) { finished.OnNext(Unit.Default); }
        }

        public IObservable<Unit> FinishedAsObservable()
        {
            return finished ?? (finished = new Subject<Unit>());
        }
    }
}
