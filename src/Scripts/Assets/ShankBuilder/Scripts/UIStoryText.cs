/*
 * Shows queued story texts one at a time, each with its audio clip, for five seconds, then moves
 * on. The text component's enabled flag doubles as the busy marker.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIStoryText : MonoBehaviour
{
    private const float delay = 5f;
    private static UIStoryText instance;
    /// <summary>
    /// Static queues outlive scene loads, so Start clears them.
    /// </summary>
    private static Queue<string> textsQueue = new Queue<string>();
    private static Queue<AudioClip> audioClipQueue = new Queue<AudioClip>();

    private Text textComp;
    private AudioSource audioSource;

    void Start()
    {
        instance = GetComponent<UIStoryText>();
        textsQueue.Clear();
        audioClipQueue.Clear();
        textComp = GetComponent<Text>();
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {

    }

    public static void AddText(string text)
    {
        textsQueue.Enqueue(text);
    }

    public static void AddAudioClip(AudioClip clip)
    {
        audioClipQueue.Enqueue(clip);
    }

    public static void AddingEnded()
    {
        instance.CheckQueue();
    }

    public void CheckQueue()
    {
        // Already showing: TurnOff calls back here when the current text ends.
        if (textComp.enabled)
        {
            return;
        }

        if (textsQueue.Count > 0)
        {
            // Dequeues one clip for each text, so both queues must stay the same length.
            ShowText(textsQueue.Dequeue(), audioClipQueue.Dequeue());
        }
    }

    void ShowText(string text, AudioClip clip)
    {
        textComp.enabled = true;
        textComp.text = text;

        audioSource.clip = clip;
        audioSource.Play();

        // Example: three texts queued together take about fifteen seconds.
        Invoke("TurnOff", delay);
    }

    void TurnOff()
    {
        textComp.text = string.Empty;
        textComp.enabled = false;
        CheckQueue();
    }
}
