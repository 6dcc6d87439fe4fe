// Replacement for the DOTween tweening library (DG.Tweening): the Transform moves the game calls,
// interpolated over their duration by the Engine's frames, with OnComplete and SetEase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear
    }

    public class Tweener
    {
        internal static readonly List<Tweener> All = new List<Tweener>();
        private Transform _target;
        private Vector3 _from, _to;
        private bool _x, _y, _z, _local;
        private float _duration, _elapsed;
        private Ease _ease = Ease.OutQuad;
        private Action _complete;

        internal Tweener(Transform target, Vector3 to, float duration, bool x, bool y, bool z, bool local)
        {
            _target = target;
            _from = local ? target.localPosition : target.position;
            _to = to;
            _duration = duration;
            _x = x;
            _y = y;
            _z = z;
            _local = local;
            All.Add(this);
        }

        public Tweener OnComplete(Action action)
        {
            _complete = action;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        internal static void Advance(float deltaTime)
        {
            foreach (Tweener tween in All.ToArray())
            {
                tween._elapsed += deltaTime;
                float t = tween._duration <= 0 ? 1 : Mathf.Clamp01(tween._elapsed / tween._duration);
                float k = tween._ease == Ease.Linear ? t : t * (2 - t);
                Vector3 at = Vector3.Lerp(tween._from, tween._to, k);
                Vector3 pos = tween._local ? tween._target.localPosition : tween._target.position;
                pos = new Vector3(tween._x ? at.x : pos.x, tween._y ? at.y : pos.y, tween._z ? at.z : pos.z);
                if (tween._local) tween._target.localPosition = pos;
                else tween._target.position = pos;
                if (t < 1) continue;
                All.Remove(tween);
                if (tween._complete != null) tween._complete();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 to, float duration)
        {
            return new Tweener(target, to, duration, true, true, true, false);
        }

        public static Tweener DOMoveX(this Transform target, float to, float duration)
        {
            return new Tweener(target, new Vector3(to, 0), duration, true, false, false, false);
        }

        public static Tweener DOMoveY(this Transform target, float to, float duration)
        {
            return new Tweener(target, new Vector3(0, to), duration, false, true, false, false);
        }

        public static Tweener DOLocalMoveY(this Transform target, float to, float duration)
        {
            return new Tweener(target, new Vector3(0, to), duration, false, true, false, true);
        }
    }
}
