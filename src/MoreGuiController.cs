/*
 * Opens external web pages built from the configured addresses, and loads the credits scene.
 */
using UnityEngine;

public class MoreGuiController : MonoBehaviour
{
    public string websiteUrl = "soldetro.com";
    public string twitterUrl = "twitter.com/gallenex";
    public string emailUrl = "soldetro.com/mailinglist";
    public string supportUrl = "soldetro.com/support";
    public string privacyUrl = "soldetro.com/privacy";
    public string creditsScene = "D-Credits";

    public void OnClickWebsite()
    {
        Application.OpenURL("http://www." + websiteUrl);
    }

    public void OnClickTwitter()
    {
        Application.OpenURL("http://www." + twitterUrl);
    }

    public void OnClickEmail()
    {
        Application.OpenURL("http://www." + emailUrl);
    }

    public void OnClickSupport()
    {
        Application.OpenURL("http://www." + supportUrl);
    }

    public void OnClickPrivacy()
    {
        Application.OpenURL("http://www." + privacyUrl);
    }

    public void OnClickCredits()
    {
        Application.LoadLevel(creditsScene);
    }

}
