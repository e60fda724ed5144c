using UnityEngine;

/// <summary>
/// PinSetObservable implementation.
/// At the moment it does nothing but providing a system that when a pin set is down or was hit,
/// broadcasts this information to all observers.
/// The observers is of type 'void name(ArcadePinSet pSet)', so they can get the specific pin set.
/// </summary>
public class PinSetObservable {


        public delegate void PinSetIsDown(ArcadePinSet pSet);
        protected PinSetIsDown _pinSetIsDownCallback = null;
        /// <summary>
        /// Hit observers are a separate list from down observers; each Add/Remove pair changes only
        /// its own list.
        /// </summary>
        public delegate void PinSetWasHit(ArcadePinSet pSet);
        protected PinSetWasHit _pinSetWasHitCallback = null;


		protected static PinSetObservable _instance = null;
        public static PinSetObservable Instance
        {
            get
            {
                // Created on first access; every caller then shares this one set of observer
                // lists.
                if (_instance == null)
                    _instance = new PinSetObservable();

                return _instance;
            }
        }


		public void AddObserver(PinSetIsDown pCallback)
        {
            if (pCallback != null)
                _pinSetIsDownCallback += pCallback;
            else
                if (LogManager.AllowsLog())
                    Debug.LogWarning("PinSetObservable does not allow null observers...");



        }

        /// <summary>
        /// Removing a callback that was never added leaves the list unchanged; removing one added
        /// twice drops only one copy.
        /// </summary>
        public void RemoveObserver(PinSetIsDown pCallback)
        {
            if (_pinSetIsDownCallback != null)
                _pinSetIsDownCallback -= pCallback;

        }

        public void AddSetHitObserver(PinSetWasHit pCallback)
        {
            if (pCallback != null)
                _pinSetWasHitCallback += pCallback;
            else
                if (LogManager.AllowsLog())
                    Debug.LogWarning("PinSetObservable does not allow null observers for the \"hit-a-set\" event...");



        }

        public void RemoveSetHitObserver(PinSetWasHit pCallback)
        {
            if (_pinSetWasHitCallback != null)
                _pinSetWasHitCallback -= pCallback;

        }

        /// <summary>
        /// Unlike the single-pin notifier, a null set is still passed to observers.
        /// </summary>
        public void NotifyObserversThatPinSetIsDown(ArcadePinSet pSet)
        {
            if (_pinSetIsDownCallback != null)
                _pinSetIsDownCallback(pSet);
        }
        public void NotifyObserversThatPinSetWasHit(ArcadePinSet pSet)
        {
            if (_pinSetWasHitCallback != null)
                _pinSetWasHitCallback(pSet);
        }

}
