/*
 * Drives a bear that StartMoving tweens from initialPoint to finalPoint over RETURN_TIME seconds;
 * the tween's completion calls Reset, which marks the return finished, restores the follow
 * camera's parent and hides the bear after a short delay. Hiding moves the whole hierarchy onto
 * layer 25 instead of disabling it, and showing moves it back to layer 0. While a return runs,
 * Update puts finished non-looping clips back to idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReturnBear : MonoBehaviour
{
    public const float RETURN_TIME = 12.0f;
    private const string BEARS_PATH = "prefabs/character_and_tubes/bears/";
    private const string BEAR_IDLE_ANIM_NAME = "bear_idle_anim";

    private const float WAIT_TIME_BEFORE_DEACTIVATE = 0.2f;

    public Transform initialPoint;
    public Transform finalPoint;
    public Transform middlePoint;
    public Transform regularBear;
    public Transform cameraLookPoint;
    public Transform cameraMovePoint;
    public string[] _goodShootAnimations;
    public string[] _badShootAnimations;
    public string[] _excellentShootAnimation;
    public Renderer bearRenderer;
    public string[] bearNames;

    private int _badAnimationIndex = 0;
    private int _goodAnimationIndex = 0;
    private int _excelentAnimationIndex = 0;

    private string _currentAnimationName = BEAR_IDLE_ANIM_NAME;
    private CameraController _camera;
    private bool _didFinishReturn = false;
    private ConstantForce _force;
    private float _initTime = 0.0f;
    private GameObject _bearControllerObject;

    public CameraController FollowCamera
    {
        get { return _camera; }
        set { _camera = value; }
    }

    public bool ReturnFinished
    {
        get { return _didFinishReturn; }
        set { _didFinishReturn = value; }
    }

    /// <summary>
    /// Activate runs first so the bear is visible before being placed at initialPoint; the iTween
    /// hashtable names ReturnAnimationEnded on this GameObject as its oncomplete callback.
    /// </summary>
    public void StartMoving()
    {
        Activate();
        transform.position = initialPoint.position;
        _didFinishReturn = false;
        Hashtable table = new Hashtable();
        table.Add("x", finalPoint.position.x);
        table.Add("y", finalPoint.position.y);
        table.Add("z", finalPoint.position.z);
        table.Add("time", RETURN_TIME);
        table.Add("easetype", "linear");
        table.Add("oncomplete", "ReturnAnimationEnded");
        table.Add("oncompletetarget", this.gameObject);
        table.Add("oncompleteparams", this);
        iTween.MoveTo(this.gameObject, table);
    }

    public void ReturnAnimationEnded()
    {
        Reset();
    }

    public void Reset()
    {
        _didFinishReturn = false;
        // The flag ends up true, which also stops Update from switching back to idle.
        _didFinishReturn = true;
        // Removing any leftover iTween component stops a running move, so Reset also works when
        // called before the tween ends.
        if (gameObject.GetComponent<iTween>())
        {
            DestroyImmediate(gameObject.GetComponent<iTween>());
        }
        if (_camera)
        {
            _camera.RestoreParent();
        }
        // The hide is delayed by WAIT_TIME_BEFORE_DEACTIVATE seconds rather than done at once.
        StartCoroutine(Deactivate(WAIT_TIME_BEFORE_DEACTIVATE));
    }

    public void Activate()
    {
        gameObject.SetActiveRecursively(true);

        // Layer 0 on the object and every child, inactive ones included, undoes the layer 25 set
        // by Deactivate.
        gameObject.layer = 0;

        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = 0;
        }
    }

    public void DeactivateReturnBear()
    {
        StartCoroutine(Deactivate(0.0f));
    }

    private IEnumerator Deactivate(float pWaitTime)
    {
        yield return new WaitForSeconds(pWaitTime);

        // The GameObject stays active; only the layer of it and all its children, inactive ones
        // included, changes to 25.
        gameObject.layer = 25;

        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = 25;
        }
    }

    /// <summary>
    /// Cross-fades to the clip at pIndex and remembers its name; a missing clip or a null or empty
    /// array only logs a warning.
    /// </summary>
    private void SetAnimation(string[] pAnimationNames, int pIndex)
    {
        if (pAnimationNames != null && pAnimationNames.Length > 0)
        {
            int index = pIndex;
            if (regularBear.animation.GetClip(pAnimationNames[index]))
            {
                _currentAnimationName = pAnimationNames[index];
                regularBear.animation.CrossFade(pAnimationNames[index]);
            }
            else
            {
                PolarBowlerUtils.PrintWarning("There is not animations called " + pAnimationNames[index]
                                              + " on the return bear");
            }
        }
        else
        {
            PolarBowlerUtils.PrintWarning("There is a problem with one of the animations array in the return bear");
        }
    }

    void Start()
    {
        // The bear starts hidden on layer 25 with no delay.
        DeactivateReturnBear();
    }

    void Update()
    {
        // Only a finished clip that is neither idle nor looping is replaced, and only while a
        // return is still in progress.
        if (!_didFinishReturn
         && _currentAnimationName != BEAR_IDLE_ANIM_NAME
         && regularBear.animation.GetClip(_currentAnimationName).wrapMode != WrapMode.Loop
         && !regularBear.animation.isPlaying)
        {
            regularBear.animation.CrossFade(BEAR_IDLE_ANIM_NAME);
            _currentAnimationName = BEAR_IDLE_ANIM_NAME;
        }
    }

    public void ChangePlayerTexture(Texture pPlayerTexture)
    {
        bearRenderer.material.mainTexture = pPlayerTexture;
    }
}
