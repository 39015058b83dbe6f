/*
 * Shows one inventory slot: SetInfo stores and displays an item name, and SetSelected tints the
 * background green when selected or white otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemSlotUI : MonoBehaviour
{
    [SerializeField] TMP_Text itemTXT;
    [SerializeField] Image background;
    public string itemName;

    public void SetInfo(string newItemName)
    {
        itemName = newItemName;
        itemTXT.text = itemName;
    }

    public void SetSelected(bool isSelected = true)
    {
        if (isSelected)
        {
            background.color = Color.green;
        }
        else
        {
            background.color = Color.white;
        }
    }
    
}
