/*
 * Story pickup: when the player touches it, it queues its texts and clips for UIStoryText, plays a
 * pickup sound and destroys itself. The last story also triggers the win menu. It registers its
 * name for saving and removes itself on load when the save marks it as gone.
 */
using UnityEngine;

public class StoryController : MonoBehaviour
{
    public string[] texts;
    public AudioClip[] clips;

    private bool storyShown;
    public AudioClip pickUpClip;
    public bool lastStory;

	void Start()
    {
        storyShown = false;
        AliveObjectsController.allObjectNames.Add(name);
        Load();
	}

    private void OnEnable()
    {
        SaveLoad.OnSave += new SaveLoad.SaveAction(Save);
    }

    private void OnDisable()
    {
        SaveLoad.OnSave -= new SaveLoad.SaveAction(Save);
    }

    /// <summary>
    /// Once the object is destroyed, OnDisable unsubscribes, so later saves no longer write this
    /// key.
    /// </summary>
    void Save(string saveName)
    {
        PlayerPrefs.SetInt(saveName + name + "alive", 1);
    }

    void Load()
    {
        // Keys are the save name plus the object name, so story objects need unique names.
        string saveName = PlayerPrefs.GetString("saveToLoad", "default");

        if (PlayerPrefs.GetInt(saveName + name + "alive", 1) == 0)
        {
            storyShown = true;
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !storyShown)
        {
            storyShown = true;

            foreach (string text in texts)
            {
                UIStoryText.AddText(text);
            }

            // UIStoryText pairs one clip with each text in order, so clips needs at least as many
            // entries as texts.
            foreach (AudioClip clip in clips)
            {
                UIStoryText.AddAudioClip(clip);
            }

            UIStoryText.AddingEnded();

            if (lastStory)
            {
                UIFactory.instance.Win();
            }

            if (pickUpClip)
            {
                AudioSource.PlayClipAtPoint(pickUpClip, transform.position);
            }

            Destroy(gameObject);
        }
    }
}
