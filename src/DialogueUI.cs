/*
 * Types targetDialogue into a TextMeshPro field one character at a time while activeForPlayer is
 * true. Start splits the text into words, each keeping its trailing space, and adds a
 * per-character delay and a post-word pause for each word. Setting activeForPlayer to true starts
 * a new typing coroutine. Setting it to false clears the field and stops the coroutine. isOn is
 * only stored here, through ChangeOn.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class DialogueUI : MonoBehaviour
{
    public bool isOn;
    [SerializeField]
    private bool _activeForPlayer;
    public bool activeForPlayer
    {
        get
        {
            return _activeForPlayer;
        }
        set
        {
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

    public TextMeshProUGUI textField;
    public int maxNumberOfCharacters;

    public string targetDialogue;
    public float characterRate;
    IEnumerator textCorout;
    public List<string> words;
    public List<float> wordRate;
    public List<float> postWordDelay;

    // Start is called before the first frame update
    void Start()
    {
        SetUpTextForDisplay();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator AddDialogueToTextField()
    {
        // wordRate and postWordDelay are read at index i, so both must be at least as long as
        // words, which SetUpTextForDisplay arranges by adding one entry per word.
        for(int i = 0; i < words.Count; i++)
        {
            for(int j = 0; j < words[i].Length; j++)
            {
                textField.text += words[i][j];

                yield return new WaitForSeconds(wordRate[i]);
            }
            yield return new WaitForSeconds(postWordDelay[i]);
        }
    }

    void SetUpTextForDisplay()
    {
        ParseWordsIntoList();

        foreach (string word in words)
        {
            wordRate.Add(characterRate);

            postWordDelay.Add(0.05f);
        }
    }

    void ParseWordsIntoList()
    {
        string wordBuilder = string.Empty;
        
        // For "Hi there" this yields "Hi " and "there", since the last word is added after the
        // loop; two spaces in a row yield a word that is a lone space.
        for(int i = 0; i < targetDialogue.Length; i++)
        {
            if(targetDialogue[i] != ' ')
            {
                wordBuilder += targetDialogue[i];
            }
            else
            {
                wordBuilder += targetDialogue[i];
                words.Add(wordBuilder);
                wordBuilder = string.Empty;
            }
        }

        if(wordBuilder != string.Empty)
        {
            words.Add(wordBuilder);
        }
    }

    void Active()
    {
        if (textCorout != null)
            StopCoroutine(textCorout);
        // A new enumerator is created here because a finished or stopped IEnumerator can't run
        // again from the start.
        textCorout = AddDialogueToTextField();

        StartCoroutine(textCorout);
    }

    void Inactive()
    {
        textField.text = string.Empty;

        // textCorout is still null if Active has never started the coroutine.
        if (textCorout != null)
            StopCoroutine(textCorout);
    }

    public void ChangeOn(bool target)
    {
        isOn = target;
    }
}
