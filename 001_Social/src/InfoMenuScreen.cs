/*
 * Shows the info screen. Start attaches a handler to each assigned button; each handler plays a
 * click sound and then opens a URL. Start also fills in the version label and binds the gamepad B
 * button to going back, and OnDisable removes that binding. OpenMoreGames picks a store page by
 * build platform, and OpenMailClient builds a mailto URI from localized subject and body texts.
 */
using System;
using UnityEngine;

/// <summary>
/// Info menu screen.
/// </summary>
public class InfoMenuScreen : PolarBowlerMenuScreen 
{
	/// <summary>
	/// The default and ValdeFen entries share the same link; any platform not listed falls back
	/// to it.
	/// </summary>
	private const string MORE_GAMES_IOS_LINK		= "https://apps.example/us/artist/studio/id000000000";
	private const string MORE_GAMES_AMAZON_LINK     = "https://appstore.example/s?brand=studio";
	private const string MORE_GAMES_GOOGLEPLAY_LINK = "https://m.studio.example/Products/Search?query=studio";
	private const string MORE_GAMES_WT_LINK			= "https://m.studio.example/Products/Search?query=studio";
	
    public FPLUIButton backButton;
    public FPLUIButton privacityButton;
    public FPLUIButton facebookButton;
    public FPLUIButton twitterButton;
    public FPLUIButton tumblerButton;
    public FPLUIButton supportButton;
    public FPLUIButton moreGamesButton;

    public BELVONIAText currentVersion;
	
    public override void Start()
    {
        if (backButton != null)
        {
            // += adds handlers rather than replacing them, so running Start again would attach
            // each handler a second time.
            backButton.OnClick += LoadOptionsScreen;
        }

        if(facebookButton != null) {
            facebookButton.OnClick += OpenFacebookLink;
        }

        if(privacityButton != null) {
            privacityButton.OnClick += OpenPrivacityLink;
        }

        if(twitterButton != null) {
            twitterButton.OnClick += OpenTwitterLink;
        }

        if (supportButton != null) {
            supportButton.OnClick += OpenMailClient;
        }

        if (tumblerButton != null) {
            tumblerButton.OnClick += OpenTumbler;
        }

        if(moreGamesButton != null) {
            moreGamesButton.OnClick += OpenMoreGames;
        }

		if (GameObject.FindGameObjectWithTag("Main Camera") != null) {
		}

        // The label is the localized "Txt_31" text, a space, then the app version. This field is
        // used without a null check, unlike the buttons.
        currentVersion.Text = BELVONIALocalizer.LocalizeText("Txt_31") + " " + BuildDefinitions.AppVersion;

        // Paired with the RemoveDelegate call in OnDisable, so the B binding lasts only while this
        // screen is enabled.
        GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, GoBack);
    }

    private void LoadOptionsScreen(FPLUIButton sender)
    {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
        _menuController.GoBack();
    }

    private void OpenFacebookLink(FPLUIButton sender) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        Application.OpenURL("https://social.example/bowlinggame");
    }

    private void OpenPrivacityLink(FPLUIButton sender) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        Application.OpenURL("https://www.studio.example/legal/privacy");
    }

    private void OpenTwitterLink(FPLUIButton sender) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        Application.OpenURL("https://microblog.example/bowlinggame");
    }

    private void OpenTumbler(FPLUIButton sender) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
        Application.OpenURL("https://blog.studio.example/");
    }

    private void OpenMoreGames(FPLUIButton sender) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_UI_button_click");
		// This default stays in place for any platform the switch does not list.
		string link = MORE_GAMES_WT_LINK;

		switch (BuildDefinitions.CurrentTargetPlatform) {
			case BuildDefinitions.TargetPlatform.Amazon:
			case BuildDefinitions.TargetPlatform.AmazonTV:
				link = MORE_GAMES_AMAZON_LINK;
				break;
			case BuildDefinitions.TargetPlatform.GooglePlay:
				link = MORE_GAMES_GOOGLEPLAY_LINK;
				break;
			case BuildDefinitions.TargetPlatform.ValdeFen:
				link = MORE_GAMES_WT_LINK;
				break;
			case BuildDefinitions.TargetPlatform.iOS:
				link = MORE_GAMES_IOS_LINK;
				break;
			default:
				break;
		}
		
        Application.OpenURL(link);
    }

    private void OpenMailClient(FPLUIButton sender) {
        string mailTo            = "support@studio.example";
        string subject           = BELVONIALocalizer.LocalizeText("Txt_224");
        string body              = BELVONIALocalizer.LocalizeText("Txt_219") + "\n" + BELVONIALocalizer.LocalizeText("Txt_220") +
                                   "\n" + BELVONIALocalizer.LocalizeText("Txt_221") + "\n" + BELVONIALocalizer.LocalizeText("Txt_222") +
                                   "\n" + BELVONIALocalizer.LocalizeText("Txt_223");

        // Only the subject and body pass through escape; the address is inserted as it is.
        string mailtoLink        = "mailto:" + mailTo + "?subject=" + escape(subject) + "&body=" + escape(body);

        Application.OpenURL(mailtoLink);
    }

    /// <summary>
    /// Replaces only colons, spaces and newlines, in that order. For example, "Hi: a\nb" becomes
    /// "Hi%3A%20a%0Ab".
    /// </summary>
    private string escape (string s) {
        return s.Replace(":", "%3A").Replace(" ", "%20").Replace("\n", "%0A");
    }

    /// <summary>
    /// Does the same as LoadOptionsScreen, but has the signature the gamepad delegate needs.
    /// </summary>
    private void GoBack(JoystickButtons pButton) {
        BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_tapping_back");
        _menuController.GoBack();
    }

    private void OnDisable() {
        GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, GoBack);
    }
}
