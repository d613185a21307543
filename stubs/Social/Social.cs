// Stand-in for Unity's Social API and UnityEngine.SocialPlatforms (not the real library): the sign-in service is not rebuilt, so nobody is signed in and scores are not reported.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    /// <summary>The user of a platform with no sign-in service: never signed in.</summary>
    internal class LocalUser : ILocalUser
    {
        public string userName { get { return ""; } }
        public bool authenticated { get { return false; } }
    }

    internal class LocalPlatform : ISocialPlatform
    {
        public ILocalUser localUser { get; } = new LocalUser();
        public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}
