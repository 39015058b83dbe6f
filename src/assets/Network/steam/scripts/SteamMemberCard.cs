using UnityEngine;
using TMPro;

public class SteamMemberCard : MonoBehaviour
{
    [SerializeField] TMP_Text plaverNameTXT;

    public string playerName;

    // Start is called before the first frame update
    void Start()
    {
        // playerName is read once here; changing it later does not update the text.
        plaverNameTXT.text = playerName;
    }
}
