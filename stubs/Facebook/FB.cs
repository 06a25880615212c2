// Plain stand-in for the Facebook SDK's sign-in (Facebook.Unity): Init succeeds, a login signs
// in a stand-in user with the permissions asked for, and LogOut signs out.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface ILoginResult
    {
        string Error { get; }
    }

    public static class FB
    {
        private class LoginResult : ILoginResult
        {
            public string Error => null;
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            if (!IsInitialized) throw new InvalidOperationException("FB.Init has not been called");
            IsLoggedIn = true;
            callback(new LoginResult());
        }

        public static void LogOut() => IsLoggedIn = false;
    }
}
