/*
 * Shows a UI element for the player by flipping through a set of images on a timer. Setting
 * activeForPlayer true starts the flip-book coroutine, stopping any earlier one held in
 * animCorout, and setting it false stops it and hides every image. Only elements marked isAnimated
 * react to either change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldUIElement : MonoBehaviour {

    public bool isOn;
    public bool isAnimated;
    public bool isText;
    public Image[] UIanimImages;
    public float delayBetweenImages;
    IEnumerator animCorout;

    [SerializeField] bool _activeForPlayer = false;

    public bool activeForPlayer {
        get {
            return _activeForPlayer;
        }

        // The side effect runs on every set, even when the value is unchanged, so setting true
        // twice restarts the animation coroutine.
        set {
            if (value)
            {
                Active();
            }
            else
            {
                Inactive();
            }
            _activeForPlayer = value;
        }
    }

    void Active()
    {
        if (isAnimated)
        {
            if (animCorout != null)
            {
                StopCoroutine(animCorout);
            }
            animCorout = AnimateUIElement();
            StartCoroutine(animCorout);

        }
        else if (isText)
        {

        }
    }

    void Inactive()
    {
        if (isAnimated)
        {
            if (animCorout != null)
            {
                StopCoroutine(animCorout);
            }
            // Hiding every image here is needed because the stopped coroutine leaves its last
            // shown image enabled.
            foreach (Image img in UIanimImages)
            {
                img.enabled = false;
            }
        }
        else if (isText)
        {

        }
    }

    IEnumerator AnimateUIElement()
    {
        int spriteIndex = 0;
        while (true)
        {
            // Enables one image and disables the rest, then advances with wraparound; with three
            // images the order is 0, 1, 2, 0, pausing delayBetweenImages between steps.
            UIanimImages[spriteIndex].enabled = true;

            for (int j = 0; j < UIanimImages.Length; j++)
            {
                if (j != spriteIndex)
                {
                    UIanimImages[j].enabled = false;
                }
            }

            spriteIndex += 1;
            spriteIndex = (int)Mathf.Repeat(spriteIndex, UIanimImages.Length);

            yield return new WaitForSeconds(delayBetweenImages);
        }
    }

    public void ChangeOn(bool target)
    {
        isOn = target;
    }
}
