using FullInspector;
using UnityEngine;


public class ConfirmPanel : BaseBehavior {

    private EventDelegate okEvent;
    private EventDelegate cancelEvent;

    /// <summary>
    /// The delegates are kept until OK or Cancel is pressed, and each one runs at most once.
    /// </summary>
    public void OpenPanel(EventDelegate okEvent, EventDelegate cancelEvent)
    {
        this.okEvent = okEvent;
        this.cancelEvent = cancelEvent;
        gameObject.SetActive(true);
    }

    public void OkPressed()
    {
        // The panel is hidden and both delegates dropped before the callback runs, so the callback
        // may reopen it with new delegates.
        gameObject.SetActive(false);
        EventDelegate ok = okEvent;
        okEvent = null;
        cancelEvent = null;
        if (ok != null)
        {
            ok.Execute();
            
        }

    }

    public void CancelPressed()
    {
        gameObject.SetActive(false);
        EventDelegate cancel = cancelEvent;
        okEvent = null;
        cancelEvent = null;
        if (cancel != null)
        {
            
            cancel.Execute();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
