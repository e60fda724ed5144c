/*
 * Loader that calls PBIngamePlayerPrefs.Read on the first Update after StartLoading, then reports
 * success with a null error, within a 10-second timeout.
 */
using UnityEngine;

public class PBIngamePlayerPrefsConnectionComponent : PBConnectionComponent
{
    public override void Awake()
    {
        _timeout = 10;
    }
    
    void Update()
    {
        if (_loading)
        {
            PBIngamePlayerPrefs.Read();
            _loading = false;
            NotifyLoadComplete(null);
        }
    }

    public override void StartLoading(System.Action<PBConnectionComponent, string> callback)
    {
        base.StartLoading(callback);
        _loading = true;
    }

    public override void CancelLoading()
    {
        _loading = false;
        base.CancelLoading();
    }
}
