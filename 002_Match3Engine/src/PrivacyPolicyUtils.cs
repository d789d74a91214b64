/*
 * Shows the privacy policy dialog until the player accepts it, and records acceptance in
 * PlayerPrefs as 1 or 0. TryShowPrivacyPolicy builds localized texts for new or returning users
 * and shows the dialog. If the policy was already accepted, it calls the continuation at once. The
 * dialog reopens after each link press and records acceptance on the accept button.
 */
using System;
using UnityEngine;

/// <summary>
/// [Костыль] Методы обертки для костыльной проверки показа политики конфиденциальности.
/// </summary>
public static class PrivacyPolicyUtils
{
    private const string PRIVACY_POLICY_KEY = "IsPrivacyPolicyShown";
    private const string TermsUrl = "https://www.studio.example/privacy-policy";

    /// <summary>
    /// True once the flag has been written with either value, unlike IsPrivacyPolicyShown, which
    /// reads a missing key as 0.
    /// </summary>
    public static bool HasPrivacyPolicyKey => PlayerPrefs.HasKey(PRIVACY_POLICY_KEY);

    public static bool IsPrivacyPolicyShown
    {
        get => PlayerPrefs.GetInt(PRIVACY_POLICY_KEY, 0) == 1;
        set => PlayerPrefs.SetInt(PRIVACY_POLICY_KEY, value ? 1 : 0);
    }

    public static void TryShowPrivacyPolicy(Action callbackOnShowen, bool isNewUser)
    {
        if (IsPrivacyPolicyShown == false)
        {
            string title = Language.Get(isNewUser ? "PrivacyPolicy.TitleNewUser" : "PrivacyPolicy.TitleOldUser", "Predef");
            string secondButton = Language.Get(isNewUser ? "PrivacyPolicy.ButtonNewUser" : "PrivacyPolicy.ButtonOldUser", "Predef");

            string body = string.Empty;
            // The body format takes two links: {0} with the new- or returning-user link word and
            // {1} with a second word. Both point at the same terms page.
            body = string.Format(Language.Get(isNewUser ? "PrivacyPolicy.BodyNewUser" : "PrivacyPolicy.BodyOldUser", "Predef"),
                PackingLink(Language.Get(isNewUser ? "PrivacyPolicy.LinkWordNewUser" : "PrivacyPolicy.LinkWordOldUser", "Predef"), TermsUrl),
                PackingLink(Language.Get("PrivacyPolicy.LinkWord1OldUser", "Predef"), TermsUrl)
                 );

            ShowPrivacyPolicy(title, body, secondButton, callbackOnShowen, isNewUser);
        }
        else
        {
            callbackOnShowen.Invoke();
        }
    }

    public static void ShowPrivacyPolicy(string title, string body, string secondButton, Action callbackOnShowen, bool isNewUser)
    {
        // Any other button index neither records acceptance nor calls the continuation.
        Action<int> callback = x =>
        {
            switch (x)
            {
                case 0:// нажал на ссылку => открыть ссылку, показывать дальше
                    AppUtils.OpenLinkInNewTab(TermsUrl);
                    ShowPrivacyPolicy(title, body, secondButton, callbackOnShowen, isNewUser);
                    break;

                case 1:// нажал на кнопку => в куки бд записать, больше не показывать
                    IsPrivacyPolicyShown = true;
                    callbackOnShowen.Invoke();
                    break;
            }
        };

        MainNative.MainNativeController.ShowDialog(title, body, Language.Get("PrivacyPolicy.MoreButton", "Predef"), secondButton, callback);
    }

    public static string PackingLink(string linkWord, string url)
    {
        // Produces an HTML anchor with a single-quoted href.
        return $"<a href='{url}'>{linkWord}</a>";
    }
}
