/*
 * Describes startup news about updates: it compares the running application and database API
 * versions with newer ones and carries link and HTML content for display. Application versions are
 * four-int arrays compared part by part, major part first. The database API is two ints held
 * locally, compared against a dotted string for the new value. The constructor takes the id and
 * the current versions; the new values and the content are assigned afterwards through the
 * setters.
 */
using System;

namespace Melvitia.Turtle.Main.Models.StartUpModels
{
    class NewsModel : ModelBase
    {
        #region properties
        public UInt32 Id
        {
            get; private set;
        }
        public bool IsNewVersion
        {
            get
            {
                if (NewVersion == null) { return false; }
                if (ActualVersion[0] < NewVersion[0]) { return true; }
                if (ActualVersion[0] == NewVersion[0])
                {
                    if (ActualVersion[1] < NewVersion[1]) { return true; }
                    if (ActualVersion[1] == NewVersion[1])
                    {
                        if (ActualVersion[2] < NewVersion[2]) { return true; }
                        if (ActualVersion[2] == NewVersion[2])
                        {
                            if (ActualVersion[3] < NewVersion[3]) { return true; }
                        }
                    }
                }
                return false;
            }
        }
        public int[] NewVersion 
        { 
            get; set; 
        }
        public string NewVersionToString
        {
            get
            {
                // When no new version is known, the bound text is empty.
                if(NewVersion == null) { return string.Empty; }
                return string.Format("{0}.{1}.{2}.{3}", NewVersion[0], NewVersion[1], NewVersion[2], NewVersion[3]);
            }
        }
        public int[] ActualVersion { get; private set; }
        public string ActualVersionToString
        {
            get
            {
                return string.Format("{0}.{1}.{2}.{3}", ActualVersion[0], ActualVersion[1], ActualVersion[2], ActualVersion[3]);
            }
        }
        public string NewDBAPI { get; set; }
        public int[] ActualDBAPI { get; set; }
        public string ActualDBAPIToString
        {
            get
            {
                return string.Format("{0}.{1}", ActualDBAPI[0], ActualDBAPI[1]);
            }
        }
        public bool IsNewDBAPI
        {
            get
            {
                if(string.IsNullOrEmpty(NewDBAPI)) { return false; }
                // Text such as " 3.1 " is trimmed and split on dots, and the first two parts are
                // parsed: 3.1 against actual {3,0} gives true, and against {3,1} gives false. Text
                // without a dot throws IndexOutOfRangeException, and non-numeric parts throw
                // FormatException.
                string[] newDBVersion = NewDBAPI.Trim().Split('.');
                int aNew = int.Parse(newDBVersion[0]);
                int bNew = int.Parse(newDBVersion[1]);
                return (ActualDBAPI[0]<aNew) || ((ActualDBAPI[0]==aNew) && (ActualDBAPI[1]<bNew));
            }
        }
        public string Link { get; set; }
        public string HTMLFile { get; set; }
        public string HTML { get; set; }
        public bool HasHTML
        {
            // True only when HTML holds at least one character.
            get { return !string.IsNullOrEmpty(HTML); }
        }
        #endregion



        public NewsModel(UInt32 aId, int[] aActualVersion, int[] aActualDBAPI)
        {
            Id = aId;
            ActualVersion = aActualVersion;
            ActualDBAPI = aActualDBAPI;
        }
    }
}
