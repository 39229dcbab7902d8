// Stand-ins for the plugins that the scripts call: iTween (scale tweens), ToastPlugin (Android toasts)
// and GoogleMobileAds (the banner's position).
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBounce, easeInBounce }
    enum Kind { Scale, Punch, Shake }

    Kind kind;
    Vector3 from, to;
    float time, elapsed;
    EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ScaleTo(GameObject target, Hashtable args) =>
        Launch(target, Kind.Scale, (Vector3)args["scale"], (float)args["time"], args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear);

    public static void PunchScale(GameObject target, Vector3 amount, float time) => Launch(target, Kind.Punch, amount, time, EaseType.linear);
    public static void ShakeScale(GameObject target, Vector3 amount, float time) => Launch(target, Kind.Shake, amount, time, EaseType.linear);

    // A new tween takes the place of one of its kind still running on the object; a punch or a shake
    // still comes back to the scale that the running one started from.
    static void Launch(GameObject target, Kind kind, Vector3 to, float time, EaseType ease)
    {
        iTween running = target.components.OfType<iTween>().FirstOrDefault(t => t.kind == kind && t.enabled && !t.destroyed);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = running != null && kind != Kind.Scale ? running.from : target.transform.localScale;
        if (running != null)
        {
            running.enabled = false;
            Destroy(running);
        }
        tween.to = to;
        tween.time = time;
        tween.ease = ease;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float p = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
        switch (kind)
        {
            case Kind.Scale:
                transform.localScale = from + (to - from) * Ease(p);
                break;
            case Kind.Punch:
                transform.localScale = from + to * (Mathf.Sin(p * Mathf.PI * 4) * (1 - p));
                break;
            case Kind.Shake:
                transform.localScale = from + Vector3.Scale(to, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1 - p);
                break;
        }
        if (p >= 1)
        {
            transform.localScale = kind == Kind.Scale ? to : from;
            Destroy(this);
        }
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeOutBounce: return Bounce(p);
            case EaseType.easeInBounce: return 1 - Bounce(1 - p);
            default: return p;
        }
    }

    static float Bounce(float p)
    {
        if (p < 1 / 2.75f) return 7.5625f * p * p;
        if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
        if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
        p -= 2.625f / 2.75f;
        return 7.5625f * p * p + 0.984375f;
    }
}

namespace ToastPlugin
{
    public static class ToastHelper
    {
        public static void ShowToast(string message, int duration) => Console.WriteLine("Toast: " + message);
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }
}
