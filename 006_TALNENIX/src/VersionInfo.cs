using UnityEngine;

public class VersionInfo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Needs a legacy Text on the same object; a missing one throws here.
        gameObject.GetComponent<UnityEngine.UI.Text>().text = Application.version;
    }
}
