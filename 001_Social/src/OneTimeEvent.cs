using System;
using System.Collections.Generic;

/// <summary>
/// Listeners added before Fire run once when it fires; listeners added afterwards run immediately.
/// </summary>
public class OneTimeEvent {

    private bool ready = false;
    private List<Action> listeners = new List<Action>();

    public void Fire ()
    {
        // listeners becomes null after the first Fire, so later calls do nothing.
        if (listeners != null){                     // if we fire the event once, disallow listeners to be added

            ready = true;

            foreach (var i in listeners)
            {
                i();

            }
            listeners.Clear();
            listeners = null;
        }
    }

    public void Add (Action ac)
    {
        if (!ready) // subscribe until fired, afterwards call listener asap
        {
            // A listener that adds another listener while Fire is iterating throws, because ready
            // is already true only for later calls made after Fire returns.
            listeners.Add(ac);
        }
        else
        {
            ac();
        }

    }
}
