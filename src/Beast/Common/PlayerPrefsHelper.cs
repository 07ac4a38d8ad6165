/*
 * Keeps a few login and setup values in Unity PlayerPrefs and mirrors them in properties. The
 * constructor reads every stored key once. Setters write to PlayerPrefs and return this so calls
 * can be chained, and Save flushes pending writes. The token, user3rd, old-account and
 * tutorial-record setters also update their property; SetVersionConfig, DeleteVersionConfig and
 * DeleteTutorialRecord leave theirs as last read.
 */
using System.Text;
using UnityEngine;
using Beast.Data;
using LitJson;

namespace Beast.Common
{
    public class PlayerPrefsHelper
    {
        /// <summary>
        /// PlayerPrefs key names; renaming one leaves values saved under the old name unread.
        /// </summary>
        private const string TUTORIAL_RECORD = "tutorialRecord";
        private const string TOKEN = "token";
        private const string USER3RD = "user3rd";
        private const string VERSION_CONFIG = "versionConfig";
        private const string OLD_ACCOUNT = "oldAccount";

        public PlayerPrefsHelper()
        {
            OnRegister();
        }

        public string versionConfig
        {
            get;
            private set;
        }

        public long id
        {
            get;
            private set;
        }

        public string token
        {
            get;
            private set;
        }

        public Vo3rdUser user3rd
        {
            get;
            private set;
        }

        public bool oldAccount
        {
            get;
            set;
        }

        public bool hasTutorialRecord
        {
            get; set;
        }

        public void OnRegister()
        {
            ReadLocalData();
        }

        /// <summary>
        /// Writes pending PlayerPrefs changes to disk, so values set through the setters survive
        /// even if the app is killed before Unity saves on quit.
        /// </summary>
        public void Save()
        {
            PlayerPrefs.Save();
        }

        public PlayerPrefsHelper SetTutorialRecord()
        {
            // Stored as 1; ReadLocalData treats any positive value as a tutorial record.
            PlayerPrefs.SetInt(TUTORIAL_RECORD, 1);
            hasTutorialRecord = true;
            return this;
        }

        public void DeleteTutorialRecord()
        {
            PlayerPrefs.DeleteKey(TUTORIAL_RECORD);
        }

        public PlayerPrefsHelper SetToken(string token)
        {
            PlayerPrefs.SetString(TOKEN, this.token = token);
            return this;
        }

        public PlayerPrefsHelper SetOldAccount(bool value)
        {
            oldAccount = value;
            // Stored as 1 or 0 because PlayerPrefs has no bool type; ReadLocalData reads only 1 as
            // true.
            PlayerPrefs.SetInt(OLD_ACCOUNT, value ? 1 : 0);
            return this;
        }

        public PlayerPrefsHelper DeleteToken()
        {
            PlayerPrefs.DeleteKey(TOKEN);
            token = null;
            return this;
        }

        public PlayerPrefsHelper SetVersionConfig(string version)
        {
            PlayerPrefs.SetString(VERSION_CONFIG, version);
            return this;
        }

        public PlayerPrefsHelper DeleteVersionConfig()
        {
            PlayerPrefs.DeleteKey(VERSION_CONFIG);
            return this;
        }

        public PlayerPrefsHelper SetUser3rd(Vo3rdUser user3rd)
        {
            this.user3rd = user3rd;
            // The user is stored as LitJson text so that ReadLocalData can rebuild it with
            // JsonMapper.ToObject.
            PlayerPrefs.SetString(USER3RD, user3rd == null ? null : JsonMapper.ToJson(user3rd));
            return this;
        }

        public PlayerPrefsHelper DeleteUser3rd()
        {
            PlayerPrefs.DeleteKey(USER3RD);
            user3rd = null;
            return this;
        }

        private void ReadLocalData()
        {
            // Only keys that exist are read, so a missing key leaves its property at the default:
            // null for the strings and user3rd, and false for the flags.
            foreach (var item in new string[]{ TOKEN, USER3RD, VERSION_CONFIG, OLD_ACCOUNT, TUTORIAL_RECORD })
            {
                if (PlayerPrefs.HasKey(item))
                {
                    switch (item)
                    {
                        case TOKEN:
                            {
                                token = PlayerPrefs.GetString(TOKEN);
                            }
                            break;

                        case USER3RD:
                            {
                                // Malformed stored JSON makes LitJson throw here, during
                                // construction.
                                user3rd = JsonMapper.ToObject<Vo3rdUser>(PlayerPrefs.GetString(USER3RD));
                            }
                            break;

                        case VERSION_CONFIG:
                            {
                                versionConfig = PlayerPrefs.GetString(VERSION_CONFIG);
                            }
                            break;

                        case OLD_ACCOUNT:
                            {
                                oldAccount = PlayerPrefs.GetInt(OLD_ACCOUNT) == 1;
                            }
                            break;
                        
                        case TUTORIAL_RECORD:
                            {
                                hasTutorialRecord = PlayerPrefs.GetInt(TUTORIAL_RECORD, 0) > 0;
                            }
                            break;
                    }
                }
            }
        }
    }
}
