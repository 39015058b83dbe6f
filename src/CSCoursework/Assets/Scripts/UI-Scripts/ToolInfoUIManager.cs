/*
 * Fills in and shows a tool info panel with title, state and product text, and hides it again,
 * through one shared static instance.
 */
using UnityEngine;
using TMPro;
public class ToolInfoUIManager : MonoBehaviour
{
    public static ToolInfoUIManager instance;
    [SerializeField] private TMP_Text toolTitle;
    [SerializeField] private TMP_Text toolState;
    [SerializeField] private TMP_Text productInfo;
    [SerializeField] private GameObject toolInfoUI;

    /// <summary>
    /// Set by HideUI and cleared by SetAndShowUI, so it tells whether the panel was last hidden.
    /// </summary>
    public bool isHiding;

    void Start()
    {
        // A later instance removes only this component and leaves the first one as the shared
        // instance.
        if (instance)
        {
            Destroy(this);
            return;
        }

        instance = this;
    }

    public void SetAndShowUI(string _toolTitle, string _toolState, string _productInfo)
    {
        isHiding = false;
        toolTitle.text = _toolTitle;
        toolState.text = _toolState;
        productInfo.text = _productInfo;
        toolInfoUI.SetActive(true);
    }

    public void HideUI()
    {
        isHiding = true;
        toolInfoUI.SetActive(false);
    }
}
