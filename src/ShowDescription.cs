using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message in the description text and hides it again after 3 seconds.
/// </summary>
public class ShowDescription : MonoBehaviour
{
    public Text description;
    float hideAt;

    public void Show(string text)
    {
        description.text = text;
        description.gameObject.SetActive(true);
        hideAt = Time.time + 3f;
    }

    void Update()
    {
        if (hideAt > 0 && Time.time >= hideAt)
        {
            description.gameObject.SetActive(false);
            hideAt = 0;
        }
    }
}
