// Stand-in for the Java side that AndroidJavaObject reaches on the device: the Unity activity, its
// configuration (the keypad slide stays closed), and the Scoreloop plug-in's manager as an in-memory
// leaderboard. Names follow the Java classes, methods and fields the game calls by name.
namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();
    }
}

namespace android.content.res
{
    public class Configuration
    {
        public const int NAVIGATIONHIDDEN_YES = 2;
        public int navigationHidden = NAVIGATIONHIDDEN_YES;
    }

    public class Resources
    {
        readonly Configuration configuration = new Configuration();

        public Configuration getConfiguration()
        {
            return configuration;
        }
    }
}

namespace android.app
{
    public class Activity
    {
        readonly android.content.res.Resources resources = new android.content.res.Resources();
        readonly com.scoreloop.SLManager slManager = new com.scoreloop.SLManager();

        public android.content.res.Resources getResources()
        {
            return resources;
        }

        public com.scoreloop.SLManager getSLManager()
        {
            return slManager;
        }
    }
}

namespace com.scoreloop
{
    public class SLManager
    {
    }
}
