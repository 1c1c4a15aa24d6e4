// Stand-in for iTween's companion extensions: GameObject shortcuts that start an iTween with a time and a delay.
using UnityEngine;

public static class iTweenExtensions
{
    public static void MoveTo(this GameObject go, Vector3 position, float time, float delay) =>
        iTween.MoveTo(go, iTween.Hash("position", position, "time", time, "delay", delay));

    public static void ScaleTo(this GameObject go, Vector3 scale, float time, float delay) =>
        iTween.ScaleTo(go, iTween.Hash("scale", scale, "time", time, "delay", delay));

    public static void ScaleFrom(this GameObject go, Vector3 scale, float time, float delay) =>
        iTween.ScaleFrom(go, iTween.Hash("scale", scale, "time", time, "delay", delay));
}
