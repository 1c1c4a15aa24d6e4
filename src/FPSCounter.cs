/*
 * Shows a smoothed frame time and frame rate; each frame moves the average a tenth of the way
 * toward the latest unscaled frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
    [SerializeField]
    private Text _fpsLabel;

    float _deltaTime = 0.0f;

    public FPSCounter() {
    }

    void Update() {
        _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
        float msec = _deltaTime * 1000.0f;
        float fps = 1.0f / _deltaTime;
        _fpsLabel.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
    }
}
