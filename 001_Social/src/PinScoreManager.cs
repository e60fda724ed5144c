/*
 * Shows floating score HUDs for fallen pins, grouping pins that fall close together in time into
 * combos. OnPinDown only queues pins; LateUpdate drains the queue once per frame and either grows
 * the active HUD's combo count or starts a new HUD at the first queued pin's on-screen position.
 * HUDs are pooled: six are made at Start, popped when needed and pushed back when their animation
 * finishes. Combo state is reset at PLAYER_WILL_LAUNCH and ended when the active HUD reports no
 * more digits.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class PinScoreManager : MonoBehaviour
{
    public GameObject pinScoreHUDPrefab;
    public Transform pinPosition;

    /// <summary>
    /// Time of the previous processed batch; combo windows are measured from it.
    /// </summary>
    private float lastPinDownTime;

    private Stack<PinScoreHUD> pool = new Stack<PinScoreHUD>();
    private List<PinScoreHUD> actives = new List<PinScoreHUD>();
    private Queue<ArcadePin> queuedPins = new Queue<ArcadePin>();

    /// <summary>
    /// Set only when a combo starts with at least HUGE_COMBO_MIN_START_SIZE pins; it then accepts
    /// batches of any size.
    /// </summary>
    bool hugeCombo;

    PinScoreHUD activeHUD;

    private const int INITIAL_POOL_SIZE = 6;
    /// <summary>
    /// A batch within 0.2 s of the previous one joins a normal combo, as long as the total stays
    /// below 20.
    /// </summary>
    private const float COMBO_TIME = 0.2f;
    /// <summary>
    /// A huge combo keeps accepting batches that arrive within 1.5 s of the previous one.
    /// </summary>
    private const float HUGE_COMBO_TIME = 1.5f;
    private const int HUGE_COMBO_MIN_START_SIZE = 20;

	// Use this for initialization
	void Start ()
    {
        GameEventObservable.Instance.AddObserver(OnGameEvent);
        PinObservable.Instance.AddObserver(OnPinDown);

        InitializePool();
	}

    private void InitializePool()
    {
        for(int i = 0; i < INITIAL_POOL_SIZE; i++)
        {
            PinScoreHUD hud = MakeNew();
            pool.Push(hud);
        }
    }

    /// <summary>
    /// With lastPinDownTime at 0, the time windows fail unless Time.time is still under them, so
    /// the next batch normally starts a new combo.
    /// </summary>
    void Reset()
    {
        lastPinDownTime = 0;
        hugeCombo = false;
    }

    void OnGameEvent(GameEventObservable.GAME_EVENTS pEventId)
    {
        if(pEventId == GameEventObservable.GAME_EVENTS.PLAYER_WILL_LAUNCH)
        {
            Reset();
        }
    }

    void OnDestroy()
    {
        PinObservable.Instance.RemoveObserver(OnPinDown);
        GameEventObservable.Instance.RemoveObserver(OnGameEvent);
    }

    PinScoreHUD NewHUD()
    {
        PinScoreHUD hud = null;

        // Returns null when HUDBonusManager disallows bonus HUDs, and StartNewCombo then shows
        // nothing.
        if(HUDBonusManager.CanShowHudBonusOnScreen())
        {
            if(pool.Count > 0)
            {
                hud = pool.Pop();
            }else
            {
                // The pool grows beyond its initial six when all HUDs are active.
                hud = MakeNew();
            }
            
            hud.transform.position = pinPosition.position;
        }


        return hud;

    }

    PinScoreHUD MakeNew()
    {
        PinScoreHUD hud = ((GameObject) Instantiate(pinScoreHUDPrefab)).GetComponent<PinScoreHUD>();

        // Handlers are attached once at creation and stay attached while the HUD cycles through
        // the pool.
        hud.finished += OnHUDAnimationFinish;
        hud.noMoreDigits += OnNoMoreDigits;

        hud.transform.parent = this.transform;
        hud.transform.position = pinPosition.position;

        return hud;
    }

    void OnHUDAnimationFinish(PinScoreHUD pSender)
    {
        pool.Push(pSender);
        actives.Remove(pSender);
    }

    /// <summary>
    /// Only the current combo's HUD ends the combo; older HUDs finishing their digits change
    /// nothing.
    /// </summary>
    void OnNoMoreDigits(PinScoreHUD pSender)
    {
        if(pSender == activeHUD)
        {
            activeHUD = null;
            hugeCombo = false;
        }
    }

    Camera _camera3D;
    Camera Camera3D
    {
        get
        {
            // Looked up by tag and cached; the lookup repeats as long as the result is null.
            if(_camera3D == null)
            {
                _camera3D = GameObject.FindGameObjectWithTag("Main Camera").GetComponent<Camera>();
            }

            return _camera3D;
        }
    }

    Camera _camera2D;
    Camera Camera2D
    {
        get
        {
            if(_camera2D == null)
            {
                _camera2D = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            }

            return _camera2D;
        }
    }

    public void OnPinDown(ArcadePin pPin)
    {
        queuedPins.Enqueue(pPin);
    }

    /// <summary>
    /// Pins from one frame form one batch. Example: 5 pins at t=1.0 start a combo, and 3 pins at
    /// t=1.1 are within 0.2 s and 5+3&lt;20, so comboSize becomes 8.
    /// </summary>
    void LateUpdate()
    {
        int numQueuedPins = queuedPins.Count;

        if(numQueuedPins > 0)
        {
            bool addedIntoCurrentCombo = TryAddToCurrentCombo(numQueuedPins);

            if(!addedIntoCurrentCombo)
            {
                StartNewCombo(numQueuedPins); 
            }

            // The queue is cleared only after StartNewCombo, which peeks at it.
            queuedPins.Clear();

			// Stamped after the combo decision, so the window is measured from the previous batch.
			lastPinDownTime = Time.time;
        }
    }

    private bool TryAddToCurrentCombo(int numPins)
    {

        if(numPins > 0)
        {
            // The huge-combo test runs first, so a huge combo grows regardless of batch size.
            if(CanAddToHugeCombo(numPins))
            {
                activeHUD.comboSize += numPins;
                return true;
            }else if(CanAddToNormalCombo(numPins))
            {
                activeHUD.comboSize += numPins;
                return true;
            }
        }
        return false;
    }

    private void StartNewCombo(int numPins)
    {
        // Safe to Peek because LateUpdate only calls this with a non-empty queue.
        ArcadePin currentMovingPin = queuedPins.Peek();
        // If NewHUD returns null, activeHUD becomes null and the next batch also starts fresh.
        activeHUD = NewHUD();

        if(activeHUD != null && currentMovingPin != null)
        {
            // Projects the pin's 3D position to viewport coordinates, then back into world space
            // of the 2D camera so the HUD appears over the pin.
            Vector3 worldPos = Camera3D.WorldToViewportPoint(currentMovingPin.transform.position);

            worldPos = Camera2D.ViewportToWorldPoint(worldPos);

            activeHUD.StartAnimation(worldPos);

            MoveActivesDown ();

            actives.Add(activeHUD);

            activeHUD.comboSize = numPins;

            // Only the starting batch decides this. A normal combo of 15 receiving 6 more is
            // rejected by CanAddToNormalCombo and starts a new, non-huge combo of 6.
            if(numPins >= HUGE_COMBO_MIN_START_SIZE)
            {
                hugeCombo = true;
            }
            else hugeCombo = false;
        }
    }

    private bool CanAddToHugeCombo(int numPins)
    {
        if (activeHUD == null) return false;
        
        return hugeCombo && (Time.time - lastPinDownTime < HUGE_COMBO_TIME);
    }

    private bool CanAddToNormalCombo(int numPins)
    {
        if (activeHUD == null) return false;
        
        return ((Time.time - lastPinDownTime < COMBO_TIME) && (numPins+activeHUD.comboSize < HUGE_COMBO_MIN_START_SIZE));
    }

    /// <summary>
    /// Runs before the new HUD is added; with three actives, index 0 (oldest) gets DropHUD(3) and
    /// the newest gets DropHUD(1).
    /// </summary>
    private void MoveActivesDown()
    {
        for (int i = 0, c = actives.Count; i < c; i++) {
            actives[i].DropHUD(c-i);
        }
    }
}
