// Stand-in for the uTools tweens and the CameraFade script: values move frame by frame over the duration.
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
    public enum PlayDirection { Forward, Reverse }

    public enum EaseType { linear, easeOutBounce }

    public abstract class uTweener : MonoBehaviour
    {
        public float duration = 1f;
        public float delay;
        public EaseType easeType = EaseType.linear;

        public bool isPlaying { get; private set; }
        // Raw progress 0..1 (before easing).
        public float factor { get; private set; }
        public PlayDirection direction { get; private set; }

        private float delayLeft;

        public void Play(PlayDirection dir)
        {
            direction = dir;
            delayLeft = delay;
            isPlaying = true;
            Apply(Ease(factor));
        }

        public void Reset()
        {
            factor = 0f;
            isPlaying = false;
        }

        // The engine finds this private Update on the base class for every tween.
        void Update()
        {
            if (!isPlaying) return;
            float dt = Time.deltaTime;
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            float step = duration > 0f ? dt / duration : 1f;
            float target = direction == PlayDirection.Forward ? 1f : 0f;
            factor = Mathf.Clamp01(direction == PlayDirection.Forward ? factor + step : factor - step);
            if (factor == target) isPlaying = false;
            Apply(Ease(factor));
        }

        protected abstract void Apply(float t);

        private float Ease(float t)
        {
            if (easeType != EaseType.easeOutBounce) return t;
            const float k = 7.5625f, d = 2.75f;
            if (t < 1f / d) return k * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
            t -= 2.625f / d;
            return k * t * t + 0.984375f;
        }
    }

    public class uTweenScale : uTweener
    {
        public Vector3 from;
        public Vector3 to;

        protected override void Apply(float t)
        {
            transform.localScale = Vector3.LerpUnclamped(from, to, t);
        }
    }

    public class uTweenAlpha : uTweener
    {
        public float from = 0f;
        public float to = 1f;
        public float value { get; private set; }

        protected override void Apply(float t)
        {
            value = Mathf.Lerp(from, to, t);
            Graphic graphic = GetComponent<Graphic>();
            if (graphic != null)
            {
                Color c = graphic.color;
                graphic.color = new Color(c.r, c.g, c.b, value);
            }
        }
    }

    public class uTweenPosition : uTweener
    {
        public Vector3 from;
        public Vector3 to;

        protected override void Apply(float t)
        {
            transform.localPosition = Vector3.LerpUnclamped(from, to, t);
        }

        public static uTweenPosition Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay)
        {
            uTweenPosition tween = go.GetComponent<uTweenPosition>();
            if (tween == null) tween = go.AddComponent<uTweenPosition>();
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.delay = delay;
            tween.Reset();
            tween.Play(PlayDirection.Forward);
            return tween;
        }
    }
}

public class CameraFade : MonoBehaviour
{
    public Color color = Color.clear;

    private Color startColor;
    private Color targetColor;
    private float fadeDuration;
    private float elapsed;
    private bool fading;

    public void StartFade(Color target, float duration)
    {
        if (duration <= 0f)
        {
            color = target;
            fading = false;
            return;
        }
        startColor = color;
        targetColor = target;
        fadeDuration = duration;
        elapsed = 0f;
        fading = true;
    }

    void Update()
    {
        if (!fading) return;
        elapsed += Time.deltaTime;
        if (elapsed >= fadeDuration)
        {
            color = targetColor;
            fading = false;
        }
        else
        {
            color = Color.Lerp(startColor, targetColor, elapsed / fadeDuration);
        }
    }
}
