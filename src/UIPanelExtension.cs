/*
 * Base for a panel's own behaviour: UIPanel.Start sets BasePanel to itself and calls these empty
 * virtual hooks through it as the listener; once set, BasePanel ignores later assignments.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIPanelExtension : MonoBehaviour, IUIPanelListener
{
    private UIPanel basePanel;

    public UIPanel BasePanel
    {
        get
        {
            return basePanel;
        }

        set
        {
            if (basePanel == null)
            {
                basePanel = value;
            }
        }
    }

    public virtual void OnPanelCreate()
    {
    }

    public virtual void OnPanelDisplay()
    {
    }

    public virtual void OnPanelDisplay(object data)
    {
    }

    public virtual void OnPanelRefersh()
    {
    }

    public virtual void OnPanelShut()
    {
    }
}
