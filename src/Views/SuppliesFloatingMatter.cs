/*
 * A clickable floating supplies item that sinks, bobs and swings until it is clicked or times out.
 * Start launches all the motion: the object sinks to y -200, while its image bobs in y forever and
 * swings back and forth in x with a matching tilt. Two subjects drive the swing by triggering each
 * other. After 40 s the object rises to y 175 and raises timeOut. A click stops the image's tweens
 * and the swinging, then raises click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ObdeNex.AttributeLoader;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;

namespace Views
{
    public class SuppliesFloatingMatter : AttributeLoaderBaseBehaviour
    {
        public RectTransform boxSpawnPoint;

        [ChildComponent(IsRecursive=false)]
        Image image;
        [ChildComponent(IsRecursive=false)]
        Button button;
		
        Subject<Unit> click;
		Subject<Unit> timeOut;

        const float SWING_Y_TIME = 2f;
        const float SWING_X_TIME = 4f;
        const float ASCENT_TIME = 3f;
        const float DESCENT_TIME = 16f;
        const float TIME_OUT = 24f;
        const float ROTATION_ANGLE = 10f;

        void Start()
        {
            // Each swing's OnComplete signals the other subject, so left and right alternate with
            // no end: -300 with a -10° tilt, then +300 with +10°, 4 s each.
            var left = new Subject<Unit>();
            var right = new Subject<Unit>();
            var disposable = new CompositeDisposable();
          
          
              transform.DOLocalMoveY(-200f, DESCENT_TIME)
                  .SetEase(Ease.Linear);

            var swing_y = image.transform.DOLocalMoveY(-100f, SWING_Y_TIME)
                .SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);

            left.Subscribe(_ => {
                var t_l = 
                image.transform.DOLocalMoveX(-300f, SWING_X_TIME)
                .SetEase(Ease.Linear)
                .SetLoops(1, LoopType.Yoyo)
                .OnComplete(() => right.OnNext(Unit.Default));

                var r_left = image.transform.DOLocalRotate(new Vector3(0, 0, -ROTATION_ANGLE), SWING_X_TIME, RotateMode.Fast)
                    .SetEase(Ease.Linear).SetLoops(1, LoopType.Yoyo);

            }).AddTo(disposable);

            right.Subscribe(_ => {
                var t_r = image.transform.DOLocalMoveX(300f, SWING_X_TIME)
                .SetEase(Ease.Linear)
                .SetLoops(1, LoopType.Yoyo)
                .OnComplete(() => left.OnNext(Unit.Default));

                var r_right = image.transform.DOLocalRotate(new Vector3(0, 0, ROTATION_ANGLE), SWING_X_TIME, RotateMode.Fast)
                    .SetEase(Ease.Linear).SetLoops(1, LoopType.Yoyo);

            }).AddTo(disposable);

            
            //time
            Observable.Timer(TimeSpan.FromSeconds(40d)).Subscribe(_ => {              
                 var time = transform.DOLocalMoveY(175f 
                    ,ASCENT_TIME)
                .SetEase(Ease.Linear)
                .OnComplete(() => OnTimeOut());
            }).AddTo(this);
          
            // クリック
            button.OnClickAsObservable().Subscribe(_ =>
            {
                // Killing by target stops only the bob and swing tweens on the image; the descent
                // of the object itself and the 40 s timer keep running.
                DOTween.Kill(image.transform);
                disposable.Dispose();
                OnClick();
            }).AddTo(this);

            // This fires last because both subscriptions must already exist; otherwise the first
            // swing would be missed and nothing would start moving.
            left.OnNext(Unit.Default);
        }

        private void OnTimeOut()
        {
            if (timeOut != null) { timeOut.OnNext(Unit.Default); }
        }

        public IObservable<Unit> TimeOutAsObservable()
        {
            return timeOut ?? (timeOut = new Subject<Unit>());
        }

        private void OnClick()
        {
            if (click != null) { click.OnNext(Unit.Default); }
        }

        public IObservable<Unit> ClickAsObservable()
        {
            return click ?? (click = new Subject<Unit>());
        }
    }
}
