using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The inventory ring, on invenRoot, so that closing it stops its placing coroutines. The player opens
/// and closes it; PlaceThem moves the item elements out from the screen centre and FillOutUI shows the
/// held items in them.
/// </summary>
public class InventoryUI : MonoBehaviour
{
    public bool inventoryOpen;
    public GameObject invenRoot;
    public GameObject selector;
    public List<GameObject> itemUIElements = new List<GameObject>();
    public List<IEnumerator> enumers = new List<IEnumerator>();
    public int selectedElement;
    public List<UniqueObject> heldItems = new List<UniqueObject>();

    public float ringRadius = 200;
    public float placeTime = 0.25f;

    void Update()
    {
        // The selector wraps back to the first element past the last.
        if (inventoryOpen && itemUIElements.Count > 0)
            selector.transform.position = itemUIElements[(int)Mathf.Repeat(selectedElement, itemUIElements.Count)].transform.position;
    }

    /// <summary>
    /// Places the elements evenly on a ring around the screen centre, the first at the top.
    /// </summary>
    public void PlaceThem()
    {
        Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        for (int i = 0; i < itemUIElements.Count; i++)
        {
            float angle = Mathf.PI / 2 - 2 * Mathf.PI * i / itemUIElements.Count;
            Vector3 place = centre + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * ringRadius;
            IEnumerator move = MoveToPlace(itemUIElements[i].transform, centre, place);
            enumers.Add(move);
            StartCoroutine(move);
        }
    }

    IEnumerator MoveToPlace(Transform element, Vector3 from, Vector3 to)
    {
        float timeElapsed = 0;
        while (timeElapsed < placeTime)
        {
            timeElapsed += Time.deltaTime;
            element.position = Vector3.Lerp(from, to, timeElapsed / placeTime);
            yield return null;
        }
    }

    /// <summary>
    /// One element for each kind of held item (by name): its icon, and how many are held, the count
    /// shown only for consumables. Elements left over show nothing.
    /// </summary>
    public void FillOutUI()
    {
        List<IGrouping<string, UniqueObject>> kinds = heldItems.GroupBy(item => item.objectName).ToList();
        for (int i = 0; i < itemUIElements.Count; i++)
        {
            ItemUI itemUI = itemUIElements[i].GetComponent<ItemUI>();
            bool holds = i < kinds.Count;
            itemUI.itemImage.enabled = holds;
            itemUI.amountCount.SetActive(holds && kinds[i].First().consumable);
            if (holds)
            {
                itemUI.itemImage.sprite = kinds[i].First().itemIcon;
                itemUI.count.text = kinds[i].Count().ToString();
            }
        }
    }
}
