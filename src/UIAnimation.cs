/*
 * Tweens one RectTransform between two poses, in position, scale or CanvasGroup alpha as
 * animationMode selects. Play routes to Move, Scale or Alpha, and each uses mode and playMode to
 * either snap and run the callback at once or animate. To animate, it stores closures in
 * onPlayEvent and onPlayEnd and, unless isEditor is set, starts ExecuteCoroutine, which drives
 * them through HTimer after delayTime. Mode 0 runs from origin to final and mode 1 runs back. Stop
 * and Resume snap the target to a fixed pose and leave the stored closures as they are.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimation : MonoBehaviour
{
    public enum AnimatonMode
    {
        Nothing,
        Move,
        Scale,
        Alpha,    
        Rotation,
    }

    public enum PlayMode
    {
		Once,
        PingPong,
        StartPlay,
        EndPlay
    }

    public AnimatonMode animationMode;
    public RectTransform targetRect;
    public PlayMode playMode;
    public bool independence;
    public bool isCurve;
    /// <summary>
    /// Tween length in seconds; every step divides the elapsed t by it to get progress.
    /// </summary>
    public float time;
    /// <summary>
    /// Seconds to wait before the tween; when above zero, Resume first snaps the target to its
    /// start pose.
    /// </summary>
    public float delayTime;
    [Range(0f, 1f)]
    public float targetAplha;
    public AnimationCurve curve;
    /// <summary>
    /// Move end points for anchoredPosition3D; mid-tween only x and y are interpolated through
    /// Vector2.Lerp, so z reads 0 until onPlayEnd writes the full vector.
    /// </summary>
    public Vector3 originPos;
    public Vector3 finalPos;
    /// <summary>
    /// Scale end points; assigning a Vector2 to localScale sets its z to 0.
    /// </summary>
    public Vector2 originSize;
    public Vector2 finalSize;

    /// <summary>
    /// Called with elapsed t and the start time; each animating Play overwrites it and onPlayEnd
    /// with closures for the current mode.
    /// </summary>
    public Action<float, float> onPlayEvent;
    public Action onPlayEnd;

    // Start is called before the first frame update
    void Start()
    {
        switch (animationMode)
        {
            case AnimatonMode.Move:
                // A Move target shows its final place from the first frame; only x and y are
                // written here.
                targetRect.anchoredPosition = finalPos;
                break;
            case AnimatonMode.Scale:
                break;
            case AnimatonMode.Alpha:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Mode 0 plays forward, mode 1 backward, and other values change nothing. With isEditor the
    /// closures are set but this class starts no coroutine. Rotation has no case, so it does
    /// nothing and action is not called.
    /// </summary>
    public void Play(Action action,int mode, bool isEditor = false)
    {
        if (targetRect == null)
            return;
        switch (animationMode)
        {
            case AnimatonMode.Nothing:
                ExecuteAction(action);
                break;
            case AnimatonMode.Move:
                Move(action,mode, isEditor);
                break;
            case AnimatonMode.Scale:
                Scale(action, mode, isEditor);
                break;
            case AnimatonMode.Alpha:
                // Alpha always receives false, so its timer starts even when isEditor is true.
                Alpha(action, mode, false);
                break;
        }
    }

    public void Stop()
    {
        if (targetRect == null)
            return;
        // Snaps to the end pose of a forward play; for Alpha that is fully opaque.
        switch (animationMode)
        {
            case AnimatonMode.Move:
                targetRect.anchoredPosition3D = finalPos;               
                break;
            case AnimatonMode.Scale:
                targetRect.localScale = finalSize;
                break;
            case AnimatonMode.Alpha:
                var cg = targetRect.GetComponent<CanvasGroup>();
                if (cg!=null)
                {
                    cg.alpha = 1;
                }
                break;
        }
    }

    public void Resume(int mode)
    {
        if (targetRect == null)
            return;
        // Puts the target at the start pose of the given mode: origin for 0, final for 1. Alpha
        // ignores mode and always sets targetAplha.
        switch (animationMode)
        {
            case AnimatonMode.Move:
                if (mode == 0)
                    targetRect.anchoredPosition3D = originPos;
                else if (mode == 1)
                    targetRect.anchoredPosition3D = finalPos;
                break;
            case AnimatonMode.Scale:
                if (mode == 0)
                    targetRect.localScale = originSize;
                else if (mode == 1)
                    targetRect.localScale = finalSize;
                break;
            case AnimatonMode.Alpha:
                var cg = targetRect.GetComponent<CanvasGroup>();
                if (cg != null)
                {
                    cg.alpha = targetAplha;
                }
                break;

        }

    }

    private void ExecuteAction(Action action)
    {
        if (action != null)
            action();
    }

    private void ExecuteCoroutine(int mode)
    {
        // Captured once and passed unchanged on every onPlayEvent call.
        float startTime = Time.time;
        // Holds the start pose while waiting out the delay.
        if (delayTime > 0)
            Resume(mode);
        // After delayTime, a second HTimer coroutine runs for time, forwarding each t to
        // onPlayEvent and calling onPlayEnd at the end; the fields are read at call time, so a
        // later Play swaps them mid-run.
        StartCoroutine(HTimer.Timing(delayTime, () =>
        {            
            StartCoroutine(HTimer.InTimingPa(time, (t) =>
            {
                if (onPlayEvent != null)
                    onPlayEvent(t, startTime);
            }, () =>
            {
                if (onPlayEnd != null)
                    onPlayEnd();
            }));
        }));
    }

    private void Move(Action action,int mode, bool isEditor = false)
    {
        if (mode == 0)
        {
            // EndPlay skips the forward tween: snap to final and run the action.
            if (playMode == PlayMode.EndPlay)
            {
                targetRect.anchoredPosition3D = finalPos;
                ExecuteAction(action);
            }
            else
            {
                targetRect.anchoredPosition3D = originPos;
                onPlayEvent = (t, startTime) =>
                {
                    // Vector2.Lerp clamps t/time to 0..1, even after the curve; with time 2 and t
                    // 0.5 the target is a quarter of the way.
                    if (!isCurve)
                        targetRect.anchoredPosition3D = Vector2.Lerp(originPos, finalPos, t / time);
                    else
                        targetRect.anchoredPosition3D = Vector2.Lerp(originPos, finalPos, curve.Evaluate(t / time));
                };
                onPlayEnd = () =>
                {
                    // Writes the exact end pose, z included, before running the action.
                    targetRect.anchoredPosition3D = finalPos;
                    ExecuteAction(action);
                };
				if (!isEditor)
					ExecuteCoroutine(mode);
            }
        }
        else if (mode == 1)
        {
            // Reverse play animates only for PingPong and EndPlay; Once and StartPlay just run the
            // action where the target stands.
            if (playMode == PlayMode.Once)
            {
                ExecuteAction(action);
            }
            else
            {
                if (playMode == PlayMode.StartPlay)
                {
                    ExecuteAction(action);
                }
                else
                {
                    targetRect.anchoredPosition3D = finalPos;
                    onPlayEvent = (t, startTime) =>
                    {
                        if (!isCurve)
                            targetRect.anchoredPosition3D = Vector2.Lerp(finalPos, originPos, t / time);
                        else
                            targetRect.anchoredPosition3D = Vector2.Lerp(finalPos, originPos, curve.Evaluate(t / time));
                    };
                    onPlayEnd = () =>
                    {
                        targetRect.anchoredPosition3D = originPos;
                        ExecuteAction(action);
                    };
                    if (!isEditor)
                        ExecuteCoroutine(mode);
                }
            }
        }
    }

    private void Scale(Action action, int mode, bool isEditor = false)
    {
        if(mode == 0)
        {
            // Unlike Move, EndPlay here runs the action without touching localScale.
            if (playMode == PlayMode.EndPlay)
            {
                ExecuteAction(action);
            }
            else
            {
                targetRect.localScale = originSize;
                onPlayEvent = (t, startTime) =>
                {
                    if (!isCurve)
                        targetRect.localScale = Vector2.Lerp(originSize, finalSize, t / time);
                    else
                        targetRect.localScale = Vector2.Lerp(originSize, finalSize, curve.Evaluate(t / time));
                };
                onPlayEnd = () =>
                {
                    targetRect.localScale = finalSize;
                    ExecuteAction(action);
                };
				if (!isEditor)
					ExecuteCoroutine(mode);
            }
        }
        else if(mode == 1)
        {
            if (playMode == PlayMode.Once)
            {
                ExecuteAction(action);
            }
            else
            {
                if (playMode == PlayMode.StartPlay)
                {
                    ExecuteAction(action);
                }
                else
                {
                    // No snap to finalSize first; the first onPlayEvent call sets the scale, or
                    // Resume does when delayTime is above zero.
                    onPlayEvent = (t, startTime) =>
                    {
                        if (!isCurve)
                            targetRect.localScale = Vector2.Lerp(finalSize, originSize, t / time);
                        else
                            targetRect.localScale = Vector2.Lerp(finalSize, originSize, curve.Evaluate(t / time));
                    };
                    onPlayEnd = () =>
                    {
                        targetRect.localScale = originSize;
                        ExecuteAction(action);
                    };
                    if (!isEditor)
                        ExecuteCoroutine(mode);
                }
            }
        }
    }

    private void Alpha(Action action, int mode, bool isEditor = false)
    {        
        // Adds a CanvasGroup when missing, so Alpha always has one; Stop and Resume only use an
        // existing one.
        var canvasGroup = targetRect.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = targetRect.gameObject.AddComponent<CanvasGroup>();            
        }
        if (mode == 0)
        {
            if (playMode == PlayMode.EndPlay)
            {
                canvasGroup.alpha = 1;
                ExecuteAction(action);
            }
            else
            {
                onPlayEvent = (t, startTime) =>
                {
                    // Mathf.Lerp clamps the progress; with targetAplha 0.2 and half of time
                    // elapsed, alpha is 0.6.
                    if (!isCurve)
                        canvasGroup.alpha = Mathf.Lerp(targetAplha, 1, t / time);
                    else
                        canvasGroup.alpha = Mathf.Lerp(targetAplha, 1, curve.Evaluate(t / time));
                };
                onPlayEnd = () =>
                {
                    canvasGroup.alpha = 1;
                    ExecuteAction(action);
                };
				if (!isEditor)
					ExecuteCoroutine(mode);
            }
        }
        else if (mode == 1)
        {
            // Once and StartPlay hide at once with alpha 0, not targetAplha.
            if (playMode == PlayMode.Once || playMode == PlayMode.StartPlay)
            {
                canvasGroup.alpha = 0;
                ExecuteAction(action);
            }
            else
            {
                onPlayEvent = (t, startTime) =>
                {
                    if (!isCurve)
                        canvasGroup.alpha = Mathf.Lerp(1, targetAplha, t / time);
                    else
                        canvasGroup.alpha = Mathf.Lerp(1, targetAplha, curve.Evaluate(t / time));
                };
                onPlayEnd = () =>
                {
                    canvasGroup.alpha = targetAplha;
                    ExecuteAction(action);
                };
				if (!isEditor)
					ExecuteCoroutine(mode);
            }
        }
    }


        private void ReverseEndPlay()
    {
    }
}
