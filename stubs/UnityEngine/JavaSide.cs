// Stand-in for the Java side that AndroidJavaObject reaches on the device: the Unity activity, its
// configuration (the keypad slide stays closed), and the Scoreloop plug-in's manager as an in-memory
// leaderboard. Names follow the Java classes, methods and fields the game calls by name. Each start
// finds the service holding only the other players listed in Leaderboard.txt in the data folder, if
// there is one; submits and renames are kept in memory.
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
        // Request states as HighScore reads them (PIStatus): ready, busy, finished, error. There is no
        // network, so every request runs to finished or error before the call returns.
        const int Ready = 0, Busy = 1, Finished = 2, Failed = 3;
        const int PageSize = 8;

        class Entry
        {
            public string name;
            public int score;
            public int role;
        }

        // Sorted by score, highest first; rank = index + 1. The local user joins on the first submit.
        readonly System.Collections.Generic.List<Entry> board = new System.Collections.Generic.List<Entry>();
        readonly Entry user = new Entry();
        int state = Ready;
        string error = "";
        int pageStart;   // board index of the loaded page's first row
        int pageCount;   // rows in the loaded page

        public int getState() { return state; }
        public string getError() { return error; }
        public string getPlayerName() { return user.name; }

        public void submitScore(int score, int role)
        {
            state = Busy;
            error = "";
            if (!board.Contains(user))
                board.Add(user);
            else if (score <= user.score)
            {
                state = Finished;
                return;
            }
            user.score = score;
            user.role = role;
            board.Remove(user);
            Insert(user);
            state = Finished;
        }

        /// <summary>Starts the service anew: the user without a score, and the players in the file,
        /// one a line as "SCORE ROLE NAME".</summary>
        internal void Open(string file)
        {
            board.Clear();
            user.name = "Player";
            user.score = user.role = 0;
            state = Ready;
            pageStart = pageCount = 0;
            if (!System.IO.File.Exists(file))
                return;
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 3);
                if (parts.Length == 3)
                    Insert(new Entry { score = int.Parse(parts[0]), role = int.Parse(parts[1]), name = parts[2] });
            }
        }

        /// <summary>Puts an entry below every one with the same score or more.</summary>
        void Insert(Entry entry)
        {
            int index = 0;
            while (index < board.Count && board[index].score >= entry.score)
                index++;
            board.Insert(index, entry);
        }

        public bool canLoadNextRange() { return pageStart + PageSize < board.Count; }
        public bool canLoadPreviousRange() { return pageStart > 0; }
        public void loadTopRange() { LoadPage(0); }
        public void loadRangeForRank(int rank) { LoadPage(System.Math.Max(rank, 1) - 1); }
        public void loadRangeForUser() { LoadPage(System.Math.Max(board.IndexOf(user), 0) / PageSize * PageSize); }

        public void loadNextRange()
        {
            if (canLoadNextRange()) LoadPage(pageStart + PageSize);
            else Fail("There is no next range.");
        }

        public void loadPreviousRange()
        {
            if (canLoadPreviousRange()) LoadPage(System.Math.Max(pageStart - PageSize, 0));
            else Fail("There is no previous range.");
        }

        public int getCountOfScores() { return pageCount; }
        public int getRank(int index) { return Row(index) == null ? -1 : pageStart + index + 1; }
        public string getDisplayName(int index) { return Row(index) == null ? "" : Row(index).name; }
        public int getScore(int index) { return Row(index) == null ? 0 : Row(index).score; }
        public int getRole(int index) { return Row(index) == null ? 0 : Row(index).role; }
        public int getUserRank() { return board.IndexOf(user) + 1; }

        public void setDisplayName(string name)
        {
            state = Busy;
            error = "";
            if (board.Exists(e => e != user && e.name == name))
                Fail("The name " + name + " is already taken.");
            else
            {
                user.name = name;
                state = Finished;
            }
        }

        void LoadPage(int start)
        {
            state = Busy;
            error = "";
            pageStart = start;
            pageCount = System.Math.Max(0, System.Math.Min(PageSize, board.Count - start));
            state = Finished;
        }

        void Fail(string text)
        {
            error = text;
            state = Failed;
        }

        Entry Row(int index)
        {
            return index >= 0 && index < pageCount ? board[pageStart + index] : null;
        }
    }
}
