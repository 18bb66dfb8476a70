/*
 * Inventory panel that pops in by scaling up from zero and lists one sprite for each collected
 * puzzle item in a column, 200 units apart. The column scrolls one item per arrow click. Start
 * builds the list, sets the arrow buttons and grows the panel. ScrollUp and ScrollDown run MoveUp
 * or MoveDown, which refresh the arrows when they finish. Hide shrinks the panel and then destroys
 * its parent object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class InventoryController : MonoBehaviour
{
    /// <summary>
    /// Indexed by puzzle number minus one, so it needs at least GameManager.numberOfPuzzles
    /// entries.
    /// </summary>
    public Sprite[] items;
    public GameObject itemPrefab;
    public GameObject noItemsTextPrefab;
    /// <summary>
    /// Current scroll position: 0 shows the first item, and each step down subtracts 200. Start
    /// resets it to 0.
    /// </summary>
    public float itemsOffset;

    private Button buttonUp;
    private Button buttonDown;
    private Transform itemsTransform;
    private bool moving;
    private int itemsCount;
    /// <summary>
    /// Scale factor that starts at 0, so the panel stays invisible until ShowCoroutine grows it.
    /// </summary>
    private float size;

    void Start()
    {
        transform.localScale = new Vector3(size, size, size);

        itemsOffset = 0;
        moving = false;
        itemsCount = 0;

        itemsTransform = transform.FindChild("ItemMask/Items");

        buttonUp = transform.FindChild("ButtonUp").GetComponent<Button>();
        buttonDown = transform.FindChild("ButtonDown").GetComponent<Button>();

        // Vertical shift for the next item, e.g. the third collected item sits 400 units below the
        // first.
        int localOffset = 0;
        for (int i = 1; i <= GameManager.numberOfPuzzles; ++i)
        {
            if (GameManager.ItemExists(i))
            {
                itemsCount++;
                GameObject item = Instantiate<GameObject>(itemPrefab);
                item.transform.SetParent(itemsTransform, false);
                item.GetComponent<Image>().sprite = items[i - 1];

                RectTransform rt = item.GetComponent<RectTransform>();
                rt.offsetMin = new Vector2(rt.offsetMin.x, -localOffset);
                rt.offsetMax = new Vector2(rt.offsetMax.x, -localOffset);

                localOffset += 200;
            }
        }

        // With nothing collected a placeholder text is shown, and CheckInteractabe then disables
        // both arrows.
        if (itemsCount == 0)
        {
            GameObject noItemsText = Instantiate<GameObject>(noItemsTextPrefab);
            noItemsText.transform.SetParent(itemsTransform, false);
        }

        CheckInteractabe();
        StartCoroutine(ShowCoroutine());
    }

    void Update()
    {

    }

    IEnumerator ShowCoroutine()
    {
        // Grows by three per second, reaching full size in about a third of a second, then clamps
        // to exactly 1.
        while (size < 1)
        {
            Resize();
            size += Time.deltaTime * 3f;
            yield return null;
        }

        size = 1;
        Resize();
    }

    IEnumerator HideCoroutine()
    {
        while (size > 0)
        {
            size -= Time.deltaTime * 3f;
            Resize();
            yield return null;
        }

        // Destroys the whole instantiated inventory object, which makes UIFactory.IsInventoryShown
        // false again.
        Destroy(transform.parent.gameObject);
    }

    private void Resize()
    {
        transform.localScale = new Vector3(size, size, size);
    }

    public void Hide()
    {
        StartCoroutine(HideCoroutine());
    }

    public void ScrollDown()
    {
        // The moving flag drops clicks while a scroll is still running, so steps never overlap.
        if (!moving)
        {
            StartCoroutine(MoveDown(itemsOffset - 200f));
        }
    }

    public void ScrollUp()
    {
        if (!moving)
        {
            StartCoroutine(MoveUp(itemsOffset + 200f));
        }
    }

    IEnumerator MoveDown(float resultOffset)
    {
        moving = true;

        RectTransform rectTransform = itemsTransform.GetComponent<RectTransform>();

        // Moves 400 units per second, so one 200-unit step takes half a second. Mathf.Max stops
        // exactly on the target, which lets CheckInteractabe's equality test match.
        while (itemsOffset > resultOffset)
        {
            itemsOffset = Mathf.Max(itemsOffset - 400f * Time.deltaTime, resultOffset);
            // Lowering itemsOffset raises the container and brings later items into view.
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, -itemsOffset);
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -itemsOffset);
            yield return null;
        }

        moving = false;
        CheckInteractabe();
    }

    IEnumerator MoveUp(float resultOffset)
    {
        moving = true;

        RectTransform rectTransform = itemsTransform.GetComponent<RectTransform>();

        while (itemsOffset < resultOffset)
        {
            itemsOffset = Mathf.Min(itemsOffset + 400f * Time.deltaTime, resultOffset);
            rectTransform.offsetMin = new Vector2(rectTransform.offsetMin.x, -itemsOffset);
            rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, -itemsOffset);
            yield return null;
        }

        moving = false;
        CheckInteractabe();
    }

    private void CheckInteractabe()
    {
        buttonUp.interactable = true;
        buttonDown.interactable = true;

        // Example: with three items the down arrow turns off at -400 and the up arrow at 0; with
        // one item both arrows are off.
        if (itemsOffset == 0)
        {
            buttonUp.interactable = false;
        }

        if (itemsOffset == -(itemsCount - 1) * 200 || itemsCount == 0)
        {
            buttonDown.interactable = false;
        }
    }
}
