// Stand-in for Tracker (the ValdeFen analytics library; no source here): builds the tracking URL from what was added and sends nothing.
using System;
using System.Globalization;
using System.Text;

namespace ValdeFen.Analytics
{
    public class Tracker
    {
        private static string _url;
        private static string _application;
        private static string _partner;
        private static string _visitor;
        private static string _session;

        private readonly StringBuilder _query = new StringBuilder();

        public static void Initialize(string pUrl, string pApplication, string pPartner, string pVisitorId, string pSessionId)
        {
            _url = pUrl;
            _application = pApplication;
            _partner = pPartner;
            _visitor = pVisitorId;
            _session = pSessionId;
        }

        public static Tracker CreateEventTracker(string pCategory, string pAction)
        {
            Tracker tracker = new Tracker();
            tracker.Add("category", pCategory);
            tracker.Add("action", pAction);
            return tracker;
        }

        public void AddDimension(string pKey, string pValue)
        {
            Add("dim." + pKey, pValue);
        }

        public void AddVisitorDimension(string pKey, string pValue)
        {
            Add("vdim." + pKey, pValue);
        }

        public void AddSessionDimension(string pKey, string pValue)
        {
            Add("sdim." + pKey, pValue);
        }

        public void AddMeasure(string pKey, float pValue)
        {
            Add("msr." + pKey, pValue.ToString(CultureInfo.InvariantCulture));
        }

        public string GetTrackingUrl()
        {
            if (_url == null)
            {
                throw new InvalidOperationException("Tracker is not initialized");
            }
            return _url + "?app=" + Uri.EscapeDataString(_application ?? "") + "&partner=" + Uri.EscapeDataString(_partner ?? "")
                + "&visitor=" + Uri.EscapeDataString(_visitor ?? "") + "&session=" + Uri.EscapeDataString(_session ?? "") + _query;
        }

        private void Add(string pKey, string pValue)
        {
            _query.Append('&').Append(Uri.EscapeDataString(pKey)).Append('=').Append(Uri.EscapeDataString(pValue ?? ""));
        }
    }
}
