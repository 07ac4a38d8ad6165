/*
 * Holds the client-side copy of one user's state and keeps it in step with server responses. The
 * constructor leaves every list null and hooks nothing up, so Reset must run first: it empties all
 * fields and, on its first call only, builds the table from top-level JSON keys to update handlers
 * and registers PreDataProcess as an HTTP guard. Each response's user object is split by key
 * through DataParse. List-valued keys go through ReadJsonList and UpdateListByOperation, which
 * insert, overwrite or delete entries by id, while single objects are overwritten in place. Most
 * handlers then dispatch a GlobalEvent; the Change methods only post requests and at most raise a
 * notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beast.Data;
using Beast.MVC;
using Facebook.Unity;
using LitJson;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Beast.Common
{
    /// <summary>
    /// Relies on http, dispatcher, Success and ResUser, which are not declared here and come from
    /// the HttpModel side.
    /// </summary>
    public class UserModel : HttpModel
    {
        #region 更新操作
        /// <summary>
        /// Values of the "updated" field on each list entry handled by UpdateListByOperation: 1
        /// inserts or overwrites the entry, 0 removes it, and any other value is ignored.
        /// </summary>
        private const int UPDADE = 1;
        private const int DELETE = 0;
        #endregion
        #region 属性
        /// <summary>
        /// Set by the first Reset so that the handler table and the http guard and success hooks
        /// are registered once, however often Reset is called.
        /// </summary>
        private bool initialized;
        private Dictionary<string, Action<JsonData>> _replaceFunctions = new Dictionary<string, Action<JsonData>>();
        /// <summary>
        /// Maps each top-level key of the response's user object to the method that applies it;
        /// filled in Reset and read by DataParse.
        /// </summary>
        private Dictionary<string, Action<JsonData>> _updateFunctions = new Dictionary<string, Action<JsonData>>();
        private readonly List<int> HERO_TEAM_PLACES = new List<int>() { 1, 2, 3 };
        [Inject]
        public CfgService conf { get; set; }
        public int id { get; private set; }
        public string token { get; private set; }
        public VoUserArena arena { get; private set; }
        public VoUserCareer career { get; private set; }
        /// <summary>
        /// Heart, gem and coin have no response key of their own; RefreshProperties points them at
        /// entries of properties, so field overwrites on those entries show through them.
        /// </summary>
        public VoUserItem heart { get; private set; }
        public VoUserItem gem { get; private set; }
        public VoUserItem coin { get; private set; }
        public VoUserIncubator userIncubator { get; set; }
        public VoUserProfile profile { get; private set; }
        public List<VoUserHeroSlot> heroTeam { get; private set; }
        public List<VoUserEquipment> equipments { get; private set; }
        public List<VoUserEquipmentSlot> arenaEquipments { get; private set; }
        public List<VoUserEquipmentSlot> worldEquipments { get; set; }
        public List<VoUserItem> properties { get; private set; }
        public List<VoUserItem> avatars { get; private set; }
        public List<VoUserHeroShard> shards { get; private set; }
        public List<VoUserHero> heroes { get; private set; }
        public List<VoUserItem> heroEvolveMaterials { get; private set; }
        public List<VoUserItem> equipmentUpgradeMaterials { get; private set; }
        public List<VoUserReward> arenaRewards { get; private set; }
        public List<VoUserWorld> worlds { get; set; }
        public List<VoUserHeroCD> worldCDHeroes { get; set; }
        public List<VoFriend> friends { get; set; }
        public List<VoInviteReward> mileStones { get; set; }
        public List<int> tutorials { get; set; }

        public List<VoUserHeartShop> userShopHeart { get; private set; }
        /// <summary>
        /// Plain item ids rather than objects with an "updated" operation, so UpdateShopGem adds to
        /// this list directly.
        /// </summary>
        public List<int> userShopGem { get; set; }
        public List<VoUserShopShard> userShopShard { get; private set; }
        public VoUserShopShardRefresh userShopShardRefresh { get; set; }
        public List<VoUserRevange> userRevange { get; private set; }
        public List<VoUserMail> userMails { get; set; }
        public int newMailNum { get; set; }
        public List<VoQuest> achievements { get; set; }
        public List<VoQuest> eventTasks { get; set; }
        public List<VoQuest> dailyTasks { get; set; }
        public List<VoQuest> mealTasks { get; set; }
        public List<VoHint> hints { get; set; }
        /// <summary>
        /// JSON key names the server uses; note TEAM is "arenaHeroTeam", MILE_STONES is
        /// "facebookFriendInvite" and REVANGE_LOG is "revengeLog", so field names and keys do not
        /// always match.
        /// </summary>
        private const string ID = "id";
        private const string TOKEN = "token";
        private const string PROFILE = "profile";
        private const string TEAM = "arenaHeroTeam";
        private const string ARENA = "arena";
        private const string CAREER = "career";
        private const string PROPERTIES = "properties";
        private const string AVATARS = "avatars";
        private const string SHARDS = "shards";
        private const string HEROES = "heroes";
        private const string ARENA_REWARDS = "arenaRewards";
        private const string EQUIPMENTS = "equipments";
        private const string ARENA_EQUIPMENTS = "arenaEquipments";
        private const string WORLD_EQUIPMENTS = "worldEquipments";
        private const string HERO_EVOLVE_MATERIALS = "heroEvolveMaterials";
        private const string EQUIPMENT_UPGRADE_MATERIALS = "equipmentUpgradeMaterials";
        private const string INCUBATOR = "incubator";
        private const string WORLDS = "worlds";
        private const string WORLD_CD_HEROES = "worldCDHeroes";
        private const string SHOP_HEART = "shopHeart";
        private const string SHOP_GEM = "shopGem";
        private const string SHOP_SHARD = "shopShard";
        private const string SHOP_SHARD_REFRESH = "shopShardRefresh";
        private const string REVANGE_LOG = "revengeLog";
        private const string FRIENDS = "friends";
        private const string MILE_STONES = "facebookFriendInvite";
        private const string MAILS = "mails";
        private const string NEWMAILNUM = "newMailNum";
        private const string ACHIEVEMENTS = "achievementTaskList";
        private const string EVENTTASKS = "eventTaskList";
        private const string DAILYTASKS = "dailyTaskList";
        private const string MEALTASKS = "mealTaskList";
        private const string HINTS = "hintList";
        private const string TUTORIALS = "tutorialList";

        #endregion
        /// <summary>
        /// 构造方法
        /// </summary>
        public UserModel()
        {
        }
        /// <summary>
        /// 登陆处理
        /// </summary>
        /// <param name="res"></param>
        private void OnLoginSuccess(JsonData res)
        {
            // Success and data handling have already been applied by the time this hook runs only
            // if the http layer calls guards first; RefreshProperties just re-reads whatever
            // properties holds.
            if (Success(res))
            {
                // Re-picks heart, gem and coin because properties entries may have been added or
                // replaced by the response.
                RefreshProperties();
            }
        }
        /// <summary>
        /// 数据分发
        /// </summary>
        /// <param name="data"></param>
        /// <param name="funcs"></param>
        private void DataParse(JsonData data, Dictionary<string, Action<JsonData>> funcs)
        {
            // Handlers run in the order keys appear in the JSON object, each receiving only its
            // own sub-value.
            foreach (var k in data.Keys)
            {
                if (funcs.ContainsKey(k))
                {
                    funcs[k](data[k]);
                }
                else
                {
                    // An unknown key is logged and skipped rather than thrown, so a newer server
                    // field does not stop the remaining keys from being applied.
                    Debug.unityLogger.LogWarning("未处理数据", k);
                }
            }
        }
        private void PreDataProcess(JsonData res)
        {
            if (Success(res))
            {
                // Only the user object that ResUser pulls from the response is dispatched; a
                // response without one changes nothing here.
                JsonData resUser = ResUser(res);
                if (resUser != null)
                {
                    this.DataParse(resUser, _updateFunctions);
                }
            }
        }
        public void Reset()
        {
            // id goes to -1 and token to empty until a response supplies the "id" and "token"
            // keys.
            this.id = -1;
            this.token = string.Empty;
            this.newMailNum = 0;

            // These three keep their existing objects and only zero the amount, so anything still
            // holding the reference sees zero; they are null until RefreshProperties has run once.
            if (this.heart != null)
            {
                this.heart.amount = 0;
            }
            if (this.gem != null)
            {
                this.gem.amount = 0;
            }
            if (this.coin != null)
            {
                this.coin.amount = 0;
            }
            // Fresh objects and lists are needed because FromJsonOverwrite and
            // UpdateListByOperation write into existing instances and would fail on null.
            this.arena = new VoUserArena();
            this.career = new VoUserCareer();
            this.profile = new VoUserProfile();

            this.properties = new List<VoUserItem>();
            this.avatars = new List<VoUserItem>();
            this.shards = new List<VoUserHeroShard>();
            this.heroes = new List<VoUserHero>();
            this.equipments = new List<VoUserEquipment>();

            this.heroTeam = new List<VoUserHeroSlot>();
            this.arenaEquipments = new List<VoUserEquipmentSlot>();
            this.worldEquipments = new List<VoUserEquipmentSlot>();

            this.heroEvolveMaterials = new List<VoUserItem>();
            this.equipmentUpgradeMaterials = new List<VoUserItem>();

            this.arenaRewards = new List<VoUserReward>();
            this.userIncubator = new VoUserIncubator();

            this.worlds = new List<VoUserWorld>();
            this.worldCDHeroes = new List<VoUserHeroCD>();

            this.userShopHeart = new List<VoUserHeartShop>();
            this.userShopGem = new List<int>();
            this.userShopShard = new List<VoUserShopShard>();
            this.userShopShardRefresh = new VoUserShopShardRefresh();
            this.friends = new List<VoFriend>();
            this.mileStones = new List<VoInviteReward>();
            this.userRevange = new List<VoUserRevange>();
            this.userMails = new List<VoUserMail>();

            this.achievements = new List<VoQuest>();
            this.eventTasks = new List<VoQuest>();
            this.dailyTasks = new List<VoQuest>();
            this.mealTasks = new List<VoQuest>();
            this.hints = new List<VoHint>();
            this.tutorials = new List<int>();

            // Later calls stop here, so clearing data never registers the guard or success
            // handlers a second time.
            if (initialized)
            {
                return;
            }
            initialized = true;
            // Each key must appear only once, since Dictionary.Add throws on a duplicate.
            _updateFunctions = new Dictionary<string, Action<JsonData>>();
            _updateFunctions.Add(ID, UpdateId);
            _updateFunctions.Add(TOKEN, UpdateToken);
            _updateFunctions.Add(PROFILE, UpdateProfile);
            _updateFunctions.Add(ARENA, UpdateArena);
            _updateFunctions.Add(CAREER, UpdateCareer);
            _updateFunctions.Add(TEAM, UpdateTeam);
            _updateFunctions.Add(PROPERTIES, UpdateProperties);
            _updateFunctions.Add(AVATARS, UpdateAvatars);
            _updateFunctions.Add(SHARDS, UpdateShards);
            _updateFunctions.Add(HEROES, UpdateHeroes);
            _updateFunctions.Add(EQUIPMENTS, UpdateEquipments);
            _updateFunctions.Add(ARENA_EQUIPMENTS, UpdateAreanEquipments);
            _updateFunctions.Add(WORLD_EQUIPMENTS, UpdateWorldEquipments);
            _updateFunctions.Add(ARENA_REWARDS, UpdateArenaRewards);
            _updateFunctions.Add(INCUBATOR, UpdateIncubator);
            _updateFunctions.Add(WORLDS, UpdateWorlds);
            _updateFunctions.Add(WORLD_CD_HEROES, UpdateWorldCDHeroes);
            _updateFunctions.Add(HERO_EVOLVE_MATERIALS, UpdateHeroEvolveMaterials);
            _updateFunctions.Add(EQUIPMENT_UPGRADE_MATERIALS, UpdateEuipmentEvolveMaterials);
            _updateFunctions.Add(SHOP_HEART, UpdateShopHeart);
            _updateFunctions.Add(SHOP_GEM, UpdateShopGem);
            _updateFunctions.Add(SHOP_SHARD, UpdateShopShard);
            _updateFunctions.Add(SHOP_SHARD_REFRESH, UpdateShopShardRefresh);
            _updateFunctions.Add(FRIENDS, UpdateFriends);
            _updateFunctions.Add(MILE_STONES, UpdateMileStones);

            _updateFunctions.Add(REVANGE_LOG, UpdateRevange);
            _updateFunctions.Add(MAILS, UpdateMails);
            _updateFunctions.Add(NEWMAILNUM, UpdateNewMailNum);
            _updateFunctions.Add(ACHIEVEMENTS, UpdateAchievements);
            _updateFunctions.Add(EVENTTASKS, UpdateEventTasks);
            _updateFunctions.Add(DAILYTASKS, UpdateDailyTasks);
            _updateFunctions.Add(MEALTASKS, UpdateMealTasks);
            _updateFunctions.Add(HINTS, UpdateHints);
            _updateFunctions.Add(TUTORIALS, UpdateTutorials);

            // Every response passing through http is offered to PreDataProcess, which is how all
            // the Update methods below get called.
            http.guards.Add(PreDataProcess);
            // Both request codes share OnLoginSuccess, so heart, gem and coin are re-picked after
            // either.
            http.success.Add("01001", OnLoginSuccess);
            http.success.Add("01002", OnLoginSuccess);
        }

        private void UpdateId(JsonData value)
        {
            // The LitJson explicit conversion expects an int-typed value; a string or double in
            // the JSON will not convert.
            this.id = (int)value;
        }
        private void UpdateToken(JsonData value)
        {
            this.token = value.ToString();
        }
        private void UpdateNewMailNum(JsonData value)
        {
            this.newMailNum = (int)value;
            // Dispatched on every update, even when the count is unchanged.
            this.dispatcher.Dispatch(GlobalEvent.UserUpdateNewMailNum);
        }
        private void UpdateProfile(JsonData value)
        {
            // FromJsonOverwrite writes only the fields present in the JSON, so a partial object
            // such as {"name":"x"} changes the name and leaves the rest of profile as it was.
            JsonUtility.FromJsonOverwrite(value.ToJson(), profile);
            this.dispatcher.Dispatch(GlobalEvent.UserUpdateProfile);
            
        }
        private void UpdateIncubator(JsonData value)
        {
            JsonUtility.FromJsonOverwrite(value.ToJson(), this.userIncubator);
            this.dispatcher.Dispatch(GlobalEvent.UserUpdateIncubator);

        }
        
        private void UpdateArena(JsonData value)
        {
            JsonUtility.FromJsonOverwrite(value.ToJson(), this.arena);
            this.dispatcher.Dispatch(GlobalEvent.UserUpdateArena);
        }

        private void UpdateCareer(JsonData value)
        {
            // Unlike the other single-object handlers, this one raises no event, so views learn of
            // career changes some other way.
            JsonUtility.FromJsonOverwrite(value.ToJson(), this.career);
        }
        private void UpdateTeam(JsonData value)
        {
            // Each array element is applied separately, then the team is re-sorted so entries stay
            // in ascending pos order after an insert.
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(heroTeam, x);
                // Sorting inside the per-entry lambda repeats the sort for each element; a
                // three-entry update sorts three times.
                heroTeam.Sort((a, b) => { return a.pos > b.pos ? 1 : -1; });
            }, GlobalEvent.UserUpdateHeroTeam);
        }
        private void UpdateEquipments(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(equipments, x);
            }, GlobalEvent.UserUpdateEquipments);
        }
        private void UpdateAreanEquipments(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(arenaEquipments, x);
                // Keeps slots ordered by ascending pos, the same way as the hero team.
                arenaEquipments.Sort((a, b) => { return a.pos >= b.pos ? 1 : -1; });
            }, GlobalEvent.UserUpdateArenaEquipments);
        }
        private void UpdateWorldEquipments(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(worldEquipments, x);
                worldEquipments.Sort((a, b) => { return a.pos >= b.pos ? 1 : -1; });
            }, GlobalEvent.UserUpdateWorldEquipments);
        }
        private void UpdateArenaRewards(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(arenaRewards, x);
            }, GlobalEvent.UserUpdateArenaRankRewards);
        }
        private void UpdateProperties(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(properties, x);
            }, GlobalEvent.UserUpateProperties);
        }
        private void UpdateAvatars(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(avatars, x);
            }, GlobalEvent.UserUpdateAvatars);
        }
        private void UpdateShards(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation<VoUserHeroShard>(shards, x);
            }, GlobalEvent.UserUpdateShards);

        }
        private void UpdateHeroes(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(heroes, x);
            }, GlobalEvent.UserUpdateHeroes);
        }
        private void UpdateHeroEvolveMaterials(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(heroEvolveMaterials, x);
            }, GlobalEvent.UserUpdateHeroEvolveMaterials);
        }
        private void UpdateEuipmentEvolveMaterials(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(equipmentUpgradeMaterials, x);
            }, GlobalEvent.UserUpdateEuipmentUpgradeMaterials);
        }
        private void UpdateWorlds(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(worlds, x);
            }, GlobalEvent.UserUpdateWorlds);
        }
        private void UpdateWorldCDHeroes(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(worldCDHeroes, x);
            }, GlobalEvent.UserUpdateWorldCDHeroes);
        }
        private void UpdateShopGem(JsonData value)
        {
            // Each element is a bare int appended to the list; unlike ReadJsonList, the event is
            // dispatched even for an empty array.
            foreach (JsonData item in value)
            {
                this.userShopGem.Add((int)item);
            }
            this.dispatcher.Dispatch(GlobalEvent.UserUpdateShopGem);
        }
        private void UpdateShopHeart(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(userShopHeart, x);
            }, GlobalEvent.UserUpdateShopHeart);
        }
        private void UpdateShopShard(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(userShopShard, x);
            }, GlobalEvent.UserUpdateShopShard);
        }
        private void UpdateShopShardRefresh(JsonData value)
        {
            JsonUtility.FromJsonOverwrite(value.ToJson(), this.userShopShardRefresh);
            this.dispatcher.Dispatch(GlobalEvent.UserUpdateShardRefresh);
        }
        private void UpdateFriends(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(this.friends, x);
            }, GlobalEvent.UserUpdateFriends);
        }
        private void UpdateMileStones(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(this.mileStones,x);
            }, GlobalEvent.UserUpdateMileStones);
        }
        private void UpdateRevange(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(userRevange, x);
            }, GlobalEvent.UserUpdateRevange);
        }
        private void UpdateMails(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(this.userMails, x);
            }, GlobalEvent.UserUpdateMails);
        }
        private void UpdateAchievements(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(this.achievements, x);
            }, GlobalEvent.UserUpdateAchievements);
        }

        private void UpdateEventTasks(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(this.eventTasks, x);
            }, GlobalEvent.UserUpdateQuests);
        }
        private void UpdateDailyTasks(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(this.dailyTasks, x);
            }, GlobalEvent.UserUpdateQuests);
        }
        private void UpdateMealTasks(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(this.mealTasks, x);
            }, GlobalEvent.UserUpdateQuests);
        }

        private void UpdateTutorials(JsonData value)
        {
            // The list is rebuilt from scratch on every update, so the JSON array is the whole
            // tutorial set, and no event is raised.
            this.tutorials = new List<int>();
            foreach (JsonData item in value)
            {
                this.tutorials.Add((int)item);
            }
        }
        private void UpdateHints(JsonData value)
        {
            ReadJsonList(value, (x) =>
            {
                this.UpdateListByOperation(this.hints, x);
            }, GlobalEvent.UserUpdateHints);
        }
        #region 数据操作
        /// <summary>
        /// 数组类型转换
        /// </summary>
        /// <param name="jsonCollection"></param>
        /// <param name="f"></param>
        private void ReadJsonList(JsonData jsonCollection, Action<JsonData> f, GlobalEvent notification)
        {
            // LitJson's JsonData implements ICollection, so Count gives the array length; an empty
            // array calls nothing and raises no event.
            ICollection iJsonCollection = jsonCollection;
            if (iJsonCollection.Count > 0)
            {
                // Each element is expected to be an object carrying "updated" and "id", as
                // UpdateListByOperation requires.
                foreach (JsonData item in iJsonCollection)
                {
                    f(item);
                }
                // One event per array, not per element, so views refresh once after all entries
                // are applied.
                this.dispatcher.Dispatch(notification);
            }
        }
        /// <summary>
        /// Field name on each list entry holding the UPDADE or DELETE operation code.
        /// </summary>
        private const string OP_KEY = "updated";
        private const string OP_ID = "id";
        /// <summary>
        /// 使用操作方式列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="o"></param>
        private void UpdateListByOperation<T>(List<T> list, JsonData o) where T : AbstractPropUser
        {
            if (o == null && list == null)
            {
                return;
            }
            //Json结构不完整进行返回
            ICollection<string> keys = o.Keys;
            // Entries missing either "updated" or "id" are ignored without any log.
            if (keys.Contains(OP_KEY) && keys.Contains(ID))
            {
                int op = (int)o[OP_KEY];
                // This local id shadows the id property, so the Find lambdas compare against the
                // entry's id, not the user's.
                int id = (int)o[ID];
                switch (op)
                {
                    case DELETE:
                        // Matching is by id only; for example {"updated":0,"id":5} removes the
                        // first element whose id is 5 and does nothing if none exists.
                        T target = list.Find((x) => { return x.id == id; });
                        if (target != null)
                        {
                            list.Remove(target);
                        }
                        break;
                    case UPDADE:
                        target = list.Find((x) => { return x.id == id; });
                        // An unknown id is inserted as a new object built from the whole entry, so
                        // {"updated":1,"id":7,...} adds an element when none has id 7 yet.
                        if (target == null)
                        {
                            list.Add(o.ToObject<T>());
                        }
                        else
                        {
                            // An existing element is updated in place rather than replaced, so
                            // references held elsewhere, such as heart, gem and coin, keep seeing
                            // current values.
                            OverWriteObject<T>(target, o);
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 覆盖值
        /// </summary>
        /// <param name="target"></param>
        /// <param name="source"></param>
        /// <typeparam name="I"></typeparam>
        private void OverWriteObject<I>(I target, JsonData source)
        {
            if (target == null || source == null)
            {
                return;
            }
            // GetFields() returns only public fields; C# properties on the type are neither read
            // nor written.
            System.Reflection.FieldInfo[] properities = typeof(I).GetFields();
            I sourceObj = source.ToObject<I>();
            foreach (System.Reflection.FieldInfo item in properities)
            {
                try
                {
                    // Fields are copied one by one; a failure is logged with the type, field name
                    // and JSON, and the remaining fields still get copied.
                    item.SetValue(target, item.GetValue(sourceObj));
                }
                catch (Exception)
                {
                    Debug.LogWarning(string.Format("属性写入失败 type:{0} field:{1} json:{2}", typeof(I).FullName, item.Name, source.ToString()));
                }
            }
        }
        #endregion
        public void RefreshProperties()
        {
            // Find is used only as a loop here: returning false keeps it going, and returning true
            // ends the scan at the first item whose itemId is above 3.
            properties.Find((x) =>
            {
                if (x.itemId > 3)
                {
                    return true;
                }
                switch (x.itemId)
                {
                    // itemId 1, 2 and 3 bind heart, gem and coin; for properties [1,3,5,2], heart
                    // and coin are set, the scan stops at 5, and gem keeps its earlier reference.
                    case 1:
                        this.heart = x;
                        break;
                    case 2:
                        this.gem = x;
                        break;
                    case 3:
                        this.coin = x;
                        break;
                    default:
                        break;
                }
                return false;
            });
        }

        public void ChangeHeroTeam(int pos,int heroId)
        {
            // The callback only reports a failure; any change to heroTeam arrives through the
            // response data handled by PreDataProcess, not here.
            http.Post("03003", new WWWForm().Add("pos", pos).Add("hero_id", heroId), false).Success(
                (res) => {
                    if (!Success(res))
                    {
                        this.dispatcher.Dispatch(GlobalEvent.Notification, "Change hero team failed.");
                    }
                }
            );
        }

        public void ChangeHeroTeam(int pos)
        {
            // Same request code as the two-argument overload but sends no hero_id.
            http.Post("03003", new WWWForm().Add("pos", pos), false).Success(
                (res) => {
                    if (!Success(res))
                    {
                        this.dispatcher.Dispatch(GlobalEvent.Notification, "Change hero team failed.");
                    }
                }
            );
        }

        public void ChangeName(string name)
        {
            // Failure is reported through a Notification event; nothing local changes in this
            // method.
            http.Post("02001", new WWWForm().Add("name", name), false).Success(
                (res) => {
                    if (!Success(res))
                    {
                        this.dispatcher.Dispatch(GlobalEvent.Notification, "Change name failed.");
                    }
                }
            );
        }

        public void ChangeDescription(string description)
        {
            // No Success callback is attached, so a failed description change raises no
            // notification.
            http.Post("02005", new WWWForm().Add("description", description), false);
        }

        public void ChangePhoto(int id)
        {
            // Checks locally that the avatar id is among the owned avatars' itemIds before any
            // request is sent; an unknown id only raises a notification.
            if(avatars.Find((x) =>
            {
                return x.itemId == id;
            }) == null){
                this.dispatcher.Dispatch(GlobalEvent.Notification, "Avatar does not exist!");
                return;
            }

            http.Post("02002", new WWWForm().Add("avatar_id", id), false).Success(
                (res) => {
                    if (!Success(res))
                    {
                        this.dispatcher.Dispatch(GlobalEvent.Notification, "Change avatar failed.");
                    }
                }
            );
        }
        
        
        public void ChangeFlag(int id)
        {
            // Unlike ChangePhoto, the flag id is not checked locally before posting.
            http.Post("02003", new WWWForm().Add("flag_id", id), false).Success(
                (res) => {
                    if (!Success(res))
                    {
                        this.dispatcher.Dispatch(GlobalEvent.Notification, "Change flag failed.");
                    }
                }
            );
        }

        public void ChangeEquipment(int id)
        {
            // The equipment id goes to the server unchecked; equipment lists change only through
            // later response data.
            http.Post("04003", new WWWForm().Add("equipment_id", id), false).Success(
                (res) => {
                    if (!Success(res))
                    {
                        this.dispatcher.Dispatch(GlobalEvent.Notification, "Change equipment failed.");
                    }
                }
            );
        }
    }
}
