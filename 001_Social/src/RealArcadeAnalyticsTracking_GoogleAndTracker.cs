/*
 * Wraps outgoing analytics events in two builders. GoogleAction collects labelled integer values
 * and sends each as its own event through GoogleAnalyticsBinding. TrackerAction builds one Tracker
 * event from dimensions and measures, and sends its URL through the web request manager. A
 * TrackerAction becomes invalid for good once a null category, action, dimension key or value, or
 * measure key is passed, and an invalid action is not sent. Debug strings collect the added fields
 * and are logged when the request completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValdeFen.Analytics;

public class GoogleValue
{
    public string label;
    public int val;
    public GoogleValue(string pLabel, int pVal)
    {
        label = pLabel;
        val = pVal;
    }
}

public class GoogleAction
{
    private const string PAGE = "PolarBowlerArcade";
    private string category;
    private string action;
    private List<GoogleValue> values;

    public GoogleAction(string pCategory, string pAction)
    {
        category = pCategory;
        action = pAction;
        values = new List<GoogleValue>();
    }

    public GoogleAction AddValue(string pLabel, int pValue)
    {
        values.Add(new GoogleValue(pLabel, pValue));
        return this;
    }

    /// <summary>
    /// Makes one TrackEvent call per added value, in the order added; with no values nothing is
    /// sent.
    /// </summary>
    public void Send()
    {
        for(int i = 0; i < values.Count; ++i)
        {
            GoogleAnalyticsBinding.TrackEvent(category, action, values[i].label, values[i].val);
        }
    }
}

public class TrackerAction
{
    private bool _valid;
    private Tracker _tracker;

    private string _debug;
    private string _visitorDebug;
    private string _sessionDebug;

    /// <summary>
    /// The tracker is created only when category and action are both non-null; otherwise _valid is
    /// false and every later add skips it.
    /// </summary>
    public TrackerAction(string pCategory, string pAction)
    {
        _valid = true;

        if(Validate(pCategory) && Validate(pAction))
        {
            _tracker = Tracker.CreateEventTracker(pCategory, pAction);
        }

        _debug = "\nTrack: " + pCategory + " " + pAction;
        _visitorDebug = "\nVisitor Dimensions:";
        _sessionDebug = "\nSession Dimensions:";
    }

    /// <summary>
    /// Once false, _valid stays false, so one null input blocks all later adds and the send.
    /// </summary>
    private bool Validate(System.Object pObj)
    {
        if(pObj == null)
        {
            _valid = false;
        }
        return _valid;
    }

    public TrackerAction AddDimension(string pKey, string pValue)
    {
        if(Validate(pKey) && Validate(pValue))
        {
            _tracker.AddDimension(pKey, pValue);
        }
        // Appended to the debug text even when the dimension was skipped.
        _debug += "\n  dim: " + pKey + " " + pValue;
        return this;

    }

    public TrackerAction AddMeasure(string pKey, float pValue)
    {
        if(Validate(pKey))
        {
            _tracker.AddMeasure(pKey, pValue);
        }
        _debug += "\n msr: " + pKey + " " + pValue;
        return this;
    }

    public TrackerAction AddVisitorDimension(string pKey, string pValue)
    {
        if(Validate(pKey) && Validate(pValue))
        {
            _tracker.AddVisitorDimension(pKey, pValue);
            _visitorDebug += "\n   " + pKey + " " + pValue;
        }

        return this;
    }

    public TrackerAction AddSessionDimension(string pKey, string pValue)
    {
        if(Validate(pKey) && Validate(pValue))
        {
            _tracker.AddSessionDimension(pKey, pValue);
            _sessionDebug += "\n   " + pKey + " " + pValue;
        }

        return this;
    }

    /// <summary>
    /// Exceptions from building the URL or starting the request are logged and not rethrown; the
    /// outcome arrives in OnRequest.
    /// </summary>
    public void Send()
    {
        if(_valid)
        {
            try
            {
                string trackingUrl = _tracker.GetTrackingUrl();
                BELVONIAWebRequestManager.Instance.StartWebResquest(trackingUrl, OnRequest);
            }
            catch(Exception e)
            {
                if(LogManager.AllowsLog())
                    Debug.LogWarning(e.ToString());
            }
        }
        else
        {
            //we dont send it
        }
    }

    /// <summary>
    /// Logs only when both the detailed A_G level and general logging are allowed.
    /// </summary>
    private void OnRequest(BELVONIAWebRequest sender)
    {
        if(sender.IsSuccessful)
        {
            if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.A_G))
                if(LogManager.AllowsLog())
                    Debug.Log("*Tracking succesful\n" + _debug);
        }
        else
        {
            if(LogManager.AllowsLog(LogManager.LogLevel.HIGHEST_DETAIL_LEVEL, LogManager.LogId.A_G))
                if(LogManager.AllowsLog())
                    Debug.Log("*Tracking failed\n" + _debug);
        }
    }
}
