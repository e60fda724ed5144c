using UnityEngine;

/// <summary>
/// PinObservable implementation.
/// At the moment it does nothing but providing a system that when a pin starts to fall,
/// broadcasts this information to all observers. The observers is of type 'void name(ArcadePin pPin)', so they can get the specific
/// pin that is falling.
/// </summary>
public class PinObservable {


        /// <summary>
        /// Observers run in subscription order with the falling pin passed in.
        /// </summary>
        public delegate void PinIsDown(ArcadePin pPin);
        protected PinIsDown _pinIsDownCallback = null;		
		
		
		
		
		
		protected static PinObservable _instance = null;
        public static PinObservable Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PinObservable();

                return _instance;
            }
        }
		
		
		public void AddObserver(PinIsDown pCallback)
        {
            // Adding the same callback twice makes it run twice per notification; a null one is
            // dropped, with a warning only when logging is allowed.
            if (pCallback != null)
                _pinIsDownCallback += pCallback;
            else
                if (LogManager.AllowsLog())   
                    Debug.LogWarning("PinObservable does not allow null observers...");            
            
		
        }

        public void RemoveObserver(PinIsDown pCallback)
        {
            if (_pinIsDownCallback != null)
                _pinIsDownCallback -= pCallback;											

        }

        public void NotifyObserversThatPinIsDown(ArcadePin pPin)
		{
			// A null pin or an empty observer list means nothing is sent.
			if (_pinIsDownCallback != null && pPin != null)
				_pinIsDownCallback(pPin);
		}
	
}
