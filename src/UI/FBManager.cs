/*
 * Handles Facebook sign-in and sign-out through the Facebook SDK and shows each outcome in a
 * shared info text that AdManager also writes through SetInfoText. InitNLogin starts the SDK when
 * needed and logs in from its completion callback, so the login request is made only once Init has
 * finished.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace GS
{
    public class FBManager : MonoBehaviour
    {
        public static FBManager instance = null;

        [SerializeField]
        private Text infoText;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        public void SetInfoText(string text)
        {
            infoText.text = text;
        }

        public void InitNLogin()
        {
            if (!FB.IsInitialized)
            {
                FB.Init(Login);
            }
            else
            {
                Login();
            }
        }

        private void Login()
        {
            FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnLogin);
        }

        private void OnLogin(ILoginResult result)
        {
            // The status comes from FB.IsLoggedIn; the result is read only for its error text.
            SetInfoText(FB.IsLoggedIn ? "Logged in to Facebook" : "Login failed: " + result.Error);
        }

        public void LogoutFB()
        {
            FB.LogOut();
            SetInfoText("Logged out of Facebook");
        }
    }
}
