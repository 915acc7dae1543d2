// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a local user without a picture.
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        Texture2D image { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public Texture2D image { get { return null; } }
        }

        static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }
    }
}
