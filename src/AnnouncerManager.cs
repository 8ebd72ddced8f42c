using UnityEngine;

/// <summary>
/// Shows a short message on the HUD for a few seconds.
/// </summary>
public class AnnouncerManager : MonoBehaviour
{
    public UILabel AnnouncementLabel;

    public void ShowAnnouncement(string text, float seconds)
    {
        AnnouncementLabel.text = text;
        AnnouncementLabel.enabled = true;
        Debug.Log("Announcement: " + text);
        // A newer announcement stays up for its own time.
        LeanTween.delayedCall(seconds, () => {
            if (AnnouncementLabel.text == text)
            {
                AnnouncementLabel.enabled = false;
            }
        });
    }
}
