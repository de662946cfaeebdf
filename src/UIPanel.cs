/*
 * Shows and hides a panel inside its parent HWindowBase, optionally through UI animations, and
 * reports each stage to an IUIPanelListener and to UnityEvents. Start finds the window and any
 * UIPanelExtension, which becomes the listener, registers the panel, applies displayType and then
 * loads the animations. Display pushes the panel on the window and plays animation 0, which ends
 * in ShowAction; Shut plays animation 1, which ends in CloseAction and pops it. isPlayAnimation
 * and panelStatus make a repeated call during an animation or in the same state stop early.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
public class UIPanel : HUIWidget
{
    private IUIPanelListener uipanelListener;

    private UIPanelExtension panelExtension;

    private bool isPlayAnimation;

    public PanelType panelType;

    public PanelDisplayType displayType;

    public object data;

    public OnPanelDisplayEvent onPanelDisplay;

    public OnPanelShutEvent onPanelShut;

    private UIAnimationPlayer animationPlayer = new UIAnimationPlayer();

    /// <summary>
    /// InitDisplay runs before InitAnimation, so a panel shown or shut at startup does so before
    /// its child animations are loaded into the player.
    /// </summary>
    public override void Start()
    {
        base.Start();

        //init
        HWindowBase window = GetComponentInParent<HWindowBase>();
        windowParent = window;
        panelExtension = GetComponent<UIPanelExtension>();

        if (panelExtension != null)
        {
            panelExtension.BasePanel = this;
            uipanelListener = panelExtension;
        }

        OnCreate();
        window.AddPanel(name, this);

        InitDisplay();

        InitAnimation();
    }

    /// <summary>
    /// init widget animations
    /// </summary>
    /// <returns></returns>
    public UIAnimationPlayer InitAnimation()
    {
        //init ui animations
        List<UIAnimation> animations = GetComponentsInChildren<UIAnimation>().ToList();

        //throw not independence animations
        animationPlayer.InitAnimations(animations.FindAll((animation) =>
        {
            // Animations marked independence are left out, so Display and Shut never play them.
            return !animation.independence;
        }));

        return animationPlayer;
    }

    protected virtual void OnCreate()
    {
        if (uipanelListener != null)
        {
            uipanelListener.OnPanelCreate();
        }
    }

    public void SetPanelListener(IUIPanelListener listener)
    {
        uipanelListener = listener;
    }

    public UIPanelExtension GetPanelExtension()
    {
        return panelExtension;
    }

    /// <summary>
    /// data is set before Display runs, so it is in place when OnDisplay reaches the listeners; the
    /// OnPanelDisplay(data) call runs even when Display stopped early, and otherwise after the
    /// parameterless OnPanelDisplay.
    /// </summary>
    public virtual void Display(object data)
    {   
        this.data = data;
        //change panel status
        Display();

        if (uipanelListener != null)
        {
            uipanelListener.OnPanelDisplay(data);
        }
    }

    [System.Serializable]
    public class OnPanelDisplayEvent : UnityEvent { }

    [System.Serializable]
    public class OnPanelShutEvent : UnityEvent { }

    /// <summary>
    /// DefaultShut closes the panel at once, popping it from the window without running OnShut;
    /// values other than the two cases leave the panel as it is.
    /// </summary>
    private void InitDisplay()
    {
        switch (displayType)
        {
            case PanelDisplayType.DefaultDisplay:
                Display();
                break;
            case PanelDisplayType.DefaultShut:
                CloseAction();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// action hide widget
    /// </summary>
    void CloseAction()
    {
        windowParent.PopPanel(this);

        HideWidget();
        // Cleared here, at the end of any close animation, which is what lets the next Display or
        // Shut through its guard.
        isPlayAnimation = false;

        panelStatus = PanelStatus.Close;

        HideBlocksRaycasts();
    }

    /// <summary>
    /// action widget
    /// </summary>
    void ShowAction()
    {
        isPlayAnimation = false;
        // Show is recorded only after the show animation ends, so a Shut during it is stopped by
        // its isPlayAnimation check.
        panelStatus = PanelStatus.Show;
        
        ShowBlocksRaycasts();
    }

    public virtual void OnRefersh()
    {
        if (uipanelListener != null)
        {
            uipanelListener.OnPanelRefersh();
        }
    }

    /// <summary>
    /// The listener is notified, then the onPanelDisplay UnityEvent, then OnRefersh notifies the
    /// listener again through OnPanelRefersh.
    /// </summary>
    protected virtual void OnDisplay()
    {
        if (uipanelListener != null)
        {
            uipanelListener.OnPanelDisplay();
        }
        onPanelDisplay.Invoke();
        OnRefersh();
    }


    /// <summary>
    /// panel display with default
    /// </summary>
    public void Display()
    {
        // The push and ShowWidget run before the guard, so they repeat on every call, even when
        // the panel is already shown.
        windowParent.PushPanel(this);

        ShowWidget();

        if (isPlayAnimation||panelStatus==PanelStatus.Show)
        {
            return;
        }

        OnDisplay();

        //check animation
        if (animationPlayer.GetCount()>0)
        {
            isPlayAnimation = true;
 
            // Animation index 0 is the show animation; ShowAction runs as its completion callback.
            animationPlayer.PlayUIAnimation(ShowAction, 0);
        }
        else
        {
            //action widget
            ShowAction();
        }
    }

    public virtual void OnShut()
    {

        if (uipanelListener!=null)
        {
            uipanelListener.OnPanelShut();
        }
        //widget close
        onPanelShut.Invoke();
    }


    public void Shut()
    {
        if (isPlayAnimation || panelStatus == PanelStatus.Close)
        {
            return;
        }

        //check animation
        if (animationPlayer.GetCount() > 0)
        {
            isPlayAnimation = true;
            animationPlayer.PlayUIAnimation(CloseAction, 1);
        }
        else
        {
            //action widget
            CloseAction();
        }

        // OnShut runs right away, before any close animation has finished and before CloseAction
        // pops the panel.
        OnShut();
    }

    /// <summary>
    /// activity close event,such as android backtrack event
    /// </summary>
    public virtual void Escape()
    {
        Shut();
    }

    public void StartPanel(string panelName)
    {
        windowParent.OpenChildPanel(panelName);
    }
}

public class UIPanelData : ISerializationCallbackReceiver
{
    public PanelStatus mPanelStatus = PanelStatus.Close;

    /// <summary>
    /// Builds a new instance on each access, with status Show instead of the field's default Close.
    /// </summary>
    public static UIPanelData defaultUIPlaneData
    {
        get
        {
            UIPanelData uiplaneData = new UIPanelData();
            uiplaneData.mPanelStatus = PanelStatus.Show;
            return uiplaneData;
        }
    }

    public PanelStatus MPanelStatus
    {
        get
        {
            return mPanelStatus;
        }

        set
        {
            mPanelStatus = value;
        }
    }

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }
}
