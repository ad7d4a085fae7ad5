using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to the image, count container and count text for one inventory slot.
/// </summary>
public class ItemUI: MonoBehaviour
{
    public Image itemImage;
    public GameObject amountCount;
    public TextMeshProUGUI count;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
