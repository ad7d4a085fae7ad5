/*
 * Drives UI fades: canvas groups fade by alpha, while Image and RawImage elements fade by writing
 * a "_DissolveAmount" float into their material each frame. The public Fade methods each start a
 * coroutine. The image and raw-image variants share the currentFade handle, so starting any of
 * them stops whichever dissolve fade was running. Group fades are not tracked and can overlap, and
 * they hold PauseManager.canPause false until they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour {

    /// <summary>
    /// Handle of the last dissolve coroutine started, shared by the Image and RawImage fades so at
    /// most one of those runs at a time.
    /// </summary>
    IEnumerator currentFade;
    public float visiblity = 1; // how visible the element should be on start

    public void Start()
    {
        // Sets the starting dissolve value on whichever of Image or RawImage is present; the
        // fade-in coroutines drive this value toward 0 and the fade-out ones toward 1.
        if (GetComponent<Image>())
            GetComponent<Image>().material.SetFloat("_DissolveAmount", visiblity);

        if (GetComponent<RawImage>())
            GetComponent<RawImage>().material.SetFloat("_DissolveAmount", visiblity);
    }

    public void FadeInGroup(CanvasGroup cg)
    {
        StartCoroutine(FadeInG(cg));
    }

    public void FadeOutGroup(CanvasGroup cg)
    {
        StartCoroutine(FadeOutG(cg));
    }

    public void FadeInRaw(RawImage ri)
    {
        if (currentFade != null)
        {
            StopCoroutine(currentFade);
        }
        currentFade = FadeInRI(ri);
        StartCoroutine(currentFade);
    }

    public void FadeOutRaw(RawImage ri)
    {
        if (currentFade != null)
        {
            StopCoroutine(currentFade);
        }
        currentFade = FadeOutRI(ri);
        StartCoroutine(currentFade);
    }

    IEnumerator FadeInG(CanvasGroup cg)
    {
        cg.interactable = true;
        PauseManager.canPause = false;
        float timeElapsed = 0;
        // Alpha climbs 2 per second, so from 0 it is clamped at 1 after half a second; the loop
        // still runs the full second before pausing is allowed again.
        while (timeElapsed < 1)
        {
            cg.alpha += Time.deltaTime*2;
            cg.alpha = Mathf.Clamp(cg.alpha, 0, 1);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
        PauseManager.canPause = true;
    }

    IEnumerator FadeOutG(CanvasGroup cg)
    {
        cg.interactable = false;
        PauseManager.canPause = false;
        float timeElapsed = 0;
        float amount = 1;
        // amount falls 1 per second over one second, so SmoothStep brings alpha near 0 before the
        // object is deactivated.
        while (timeElapsed < 1)
        {
            cg.alpha = Mathf.SmoothStep(0, 1, amount);
            amount -= Time.deltaTime;
            timeElapsed += Time.deltaTime;
            yield return null;
        }
        cg.transform.gameObject.SetActive(false);
        PauseManager.canPause = true;
    }

    public void FadeInImg(Image img)
    {
        if (currentFade != null)
        {
            StopCoroutine(currentFade);
        }
        currentFade = FadeInI(img);
        StartCoroutine(currentFade);
    }

    public void FadeOutImg(Image img)
    {
        if (currentFade != null)
        {
            StopCoroutine(currentFade);
        }
        currentFade = FadeOutI(img);
        StartCoroutine(currentFade);
    }

    IEnumerator FadeInI(Image img)
    {
        float timeElapsed = 0;
        float textMaskValue = img.material.GetFloat("_DissolveAmount");
        float amount = 1;
        while (timeElapsed < 1)
        {
            // amount starts at 1 and falls 1.5 per second, so the value eases from 1 to 0 in about
            // 0.67 s; SmoothStep clamps its input, so the remaining frames up to one second hold
            // it at 0. The value read from the material above is overwritten on the first frame.
            textMaskValue = Mathf.SmoothStep(0, 1, amount);
            amount -= Time.deltaTime * 1.5f;
            img.material.SetFloat("_DissolveAmount", textMaskValue);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator FadeOutI(Image img)
    {
        float timeElapsed = 0;
        float textMaskValue = img.material.GetFloat("_DissolveAmount");
        while (timeElapsed < 2)
        {
            // Rises 0.5 per second from the material's current value; from 0 it reaches 1 at the
            // two-second end, and from a higher start it clamps at 1 sooner.
            textMaskValue += Time.deltaTime / 2;
            textMaskValue = Mathf.Clamp(textMaskValue, 0, 1);
            img.material.SetFloat("_DissolveAmount", textMaskValue);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator FadeInRI(RawImage ri)
    {
        float timeElapsed = 0;
        float textMaskValue = ri.material.GetFloat("_DissolveAmount");
        float amount = 1;
        while (timeElapsed < 1)
        {
            textMaskValue = Mathf.SmoothStep(0, 1, amount);
            amount -= Time.deltaTime * 1.5f;
            ri.material.SetFloat("_DissolveAmount", textMaskValue);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator FadeOutRI(RawImage ri)
    {
        float timeElapsed = 0;
        float textMaskValue = ri.material.GetFloat("_DissolveAmount");
        while (timeElapsed < 2)
        {
            textMaskValue += Time.deltaTime / 2;
            textMaskValue = Mathf.Clamp(textMaskValue, 0, 1);
            ri.material.SetFloat("_DissolveAmount", textMaskValue);
            timeElapsed += Time.deltaTime;
            yield return null;
        }
    }
}
