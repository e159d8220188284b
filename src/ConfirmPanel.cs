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
        // The panel is hidden before the callback runs, so the callback may reopen it with new
        // delegates.
        gameObject.SetActive(false);
        if (okEvent != null)
        {
            okEvent.Execute();
            
        }
        okEvent = null;

    }

    public void CancelPressed()
    {
        gameObject.SetActive(false);
        if (cancelEvent != null)
        {
            
            cancelEvent.Execute();
        }

        cancelEvent = null;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
