/*
 * Keeps the active user account with its token and id, picking the first active account from a
 * fixed order: Facebook, social services, then default. The single instance is created on first
 * access to Instance, and its constructor already picks an account.
 */
using UnityEngine;

using System;

using Facebook.Unity;

public class UserAccountController {
    private static UserAccountController _instance = null;

    private string _currentToken;
    private string _currentId;
    private UserAccount _currentAccount;
    private UserAccount[] _accounts;

    public UserAccountController() {
        _accounts = new UserAccount[] {
            new FacebookUserAccount(),
            new SocialServicesUserAccount(),
            new DefaultUserAccount()
        };

        UpdateUserAccount();
    }

    public static UserAccountController Instance {
        get {
            if (_instance == null) {
                _instance = new UserAccountController();
            }
            return _instance;
        }
    }

    public UserAccount GetActualUserAccount() {
        return _currentAccount;
    }

    public string GetActualUserToken() {
        return _currentToken;
    }

    public string GetActualUserId() {
        return _currentId;
    }

    public string GetServerAuthType() {
        return _currentAccount.GetServerAuthType();
    }

    /// <summary>
    /// Refreshes the cached account, token and id. Returns true when the chosen account object
    /// differs from the last one, which makes the constructor's first call return true.
    /// </summary>
    public bool UpdateUserAccount() {
        var currentAccount = _currentAccount;
        _currentAccount = GetActualAccount();
        _currentToken = _currentAccount.GetToken();
        _currentId = _currentAccount.GetUserId();

        var accountChanged = currentAccount !=_currentAccount;
        if (accountChanged) {
            Debug.Log("ACCOUNT CHANGED");
        }

        return accountChanged;
    }

    private UserAccount GetActualAccount() {
        for (int i = 0; i < _accounts.Length; i++) {
            if (_accounts[i].IsActive()) {
                return _accounts[i];
            }
        }
        // Thrown when no account is active, which also makes the constructor and Instance throw.
        throw new Exception();
    }
}
