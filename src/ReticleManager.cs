/*
 * Keeps the on-screen reticle sized, coloured and positioned, and sets the hardware cursor's lock
 * state. Start copies the inspector references into static fields so the static methods SetColor,
 * GetRectScreenPos, ToggleCursor and ResetRetPosition can reach them from anywhere; those need
 * Start to have run first. Each frame Update resizes the reticle from reticleScale, sets its fill
 * from the equipped paint reserve, and moves it to the mouse when following is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReticleManager : MonoBehaviour
{
    public RectTransform reticle; // reference to the reticle image
    public RectTransform subRet;
    public RectTransform blobRet;
    private static RectTransform _ret = null;
    private static RectTransform _subRet;
    private static RectTransform _blobRet;

    // Whether or not to lock the mouse in-game
    private static bool lockHideMouse = false;

    [Range(0, 1)]
    public float reticleScale = 1; // how big is the reticle?

    // Number values that are considered the minimum and maximum size of the reticle
    public Vector2 baseRetSize;
    public Vector2 subRetSize;

    public GameObject blobReticle;
    public GameObject additionalBrushUI;

    [SerializeField] public static bool _followMouse;

    /// <summary>
    /// Instance wrapper over the static flag, so every ReticleManager reads and writes the same
    /// value.
    /// </summary>
    public bool followMouse{
        get {
            return _followMouse;
        }
        set
        {
          _followMouse = value;
        }
    }

    // Disable Cursor
    public void DisableRet()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Use this for initialization
    void Start ()
    {
        _ret = reticle;
        _subRet = subRet;
        _blobRet = blobRet;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public static void SetColor(Color newColor)
    {
        _ret.GetComponent<Image>().color = newColor.linear;
        _subRet.GetComponent<Image>().color = newColor.linear;
    }

    public static Vector2 GetRectScreenPos(Vector2 mainCameraResolution)
    {
        if (_ret == null)
        {
            Debug.LogWarning("Reticle is missing");
            return new Vector2(0.5f, 0.5f);
        }

        // Returns the reticle's screen position as a fraction of the given resolution, e.g.
        // position (960, 540) with resolution (1920, 1080) gives (0.5, 0.5).
        return new Vector2(_ret.transform.position.x / mainCameraResolution.x, _ret.transform.position.y / mainCameraResolution.y);
    }
	
	// Update is called once per frame
	void Update ()
    {
        UpdateRet();

        if (followMouse)
        {
            reticle.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
            blobRet.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        }
    }

    public void UpdateRet()
    {
        _ret.sizeDelta = new Vector2(baseRetSize.x * reticleScale, baseRetSize.y * reticleScale);
        _subRet.sizeDelta = new Vector2(subRetSize.x * reticleScale, subRetSize.y * reticleScale);
        // Reads ColorManager from this same GameObject, so both components must sit together.
        _ret.GetComponent<Image>().fillAmount = GetComponent<ColorManager>().equiptReserve.centerFill;

    }

    IEnumerator LerpRetSize()
    {
        // Below 1 the scale grows to 1, otherwise it shrinks to 0.5, both at 0.5 per second; going
        // from 1 to 0.5 takes one second.
        if (reticleScale < 1)
        {
            while (reticleScale < 1)
            {
                reticleScale += Time.deltaTime / 2;
                yield return null;
            }
        }
        else
        {
            while (reticleScale > 0.5f)
            {
                reticleScale -= Time.deltaTime / 2;
                yield return null;
            }
        }
    }

    public void ChangeCursorSize()
    {
        // Stops every coroutine on this component, so a resize already under way is cut off and
        // the new one starts from the current scale.
        StopAllCoroutines();
        StartCoroutine(LerpRetSize());
    }

    public static void ToggleCursor()
    {
        // lockHideMouse is set true before the checks, so the cursor is hidden in both branches:
        // confined while following the mouse, locked and recentred when not.
        lockHideMouse = true;
        if (!_followMouse)
        {
            _followMouse = true;
            if (lockHideMouse)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Confined;
            }
        }
        else
        {
            _followMouse = false;
            if (lockHideMouse)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            // Screen.width / 2 is integer division, so on an odd width such as 1921 the reticle
            // lands at 960.
            _ret.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            _blobRet.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        }
    }

    internal static void ResetRetPosition()
    {
        _ret.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
    }

    public void ActivateBrushUI()
    {
        blobReticle.SetActive(false);
        reticle.transform.gameObject.SetActive(true);
        subRet.transform.gameObject.SetActive(true);
        additionalBrushUI.SetActive(true);
    }
}
