/*
 * Builds analytics events for user, stage, purchase, ad, skill and chest activity and hands each
 * one to SendCustomEvent as a key plus a list of name/value pairs. SetUserInfo and UpdateStage set
 * the state that every event copies: the user fields and the current stage ID. The stage count is
 * read live from the assigned AchievementData. Each public event method starts from
 * GetCommonParams and then appends its own fields. Until SetUserInfo and UpdateStage have run,
 * events carry no user fields and an empty stage ID.
 */
using System;
using System.Collections.Generic;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.Scenes;
using Welnoria;
using MoreMountains.Tools;
using Dradaria.Common.Enum;
using UnityEngine;

namespace Plugins.Analytics
{
    public class AnalyticsPlugin : MMSingleton<AnalyticsPlugin>, IPlugin
    {
        public DataLibrary dataLibrary;

        /// <summary>
        /// Copied into userInfos as env only when SetUserInfo runs, so a later change reaches
        /// events only after SetUserInfo is called again.
        /// </summary>
        public string Environment = "production";

        private Dictionary<string, object> userInfos = new Dictionary<string, object>();
        /// <summary>
        /// Evaluated on every read, so each event reports the achievement's score at that moment;
        /// achivement must be assigned before any event is built.
        /// </summary>
        private int currentStageCount => achivement.CurrentScore;
        private string currentStageID = "";

        public AchievementData achivement;

        public PlatformType Platform
        {
            // Always Android; SetUserInfo stores its enum name string under platformType.
            get { return PlatformType.Android; }
        }

        public void Init()
        {
        }

        public void SetUserInfo(long accountIdx, string playerId, int loginCount)
        {
            // Replaces the whole dictionary instead of merging, so each call sets all five user
            // fields together and drops the previous ones.
            userInfos = new Dictionary<string, object>()
            {
                { "accountIdx", accountIdx },
                { "playerId", playerId },
                { "loginCount", loginCount },
                { "platformType", Platform.ToString() },
                { "env", Environment }
            };
        }

        public void UpdateStage(SceneLoadParams sceneParam)
        {
            // Kept in memory for later events and also written to the save manager's local storage
            // under CURRENT_STAGE_ID.
            currentStageID = sceneParam.stageId;
            MMPersistentSingleton<TALNENIXSaveLoadManager>.Instance.LocalStorage.Set(LocalSaveKey.CURRENT_STAGE_ID,
                currentStageID);
        }

        #region USER

        public void TutorialEnd(string key, int tutorialStage)
        {
            Dradaria.D.Warn($"event:{key}");
            var parameters = GetCommonParams();
            // Appended after the common fields, so it is the last pair in the list.
            parameters.Add(("tutorialStage", tutorialStage));
            SendCustomEvent(key, parameters);
        }

        /// <summary>
        /// Order is fixed: the user fields in dictionary enumeration order, then currentStageCount,
        /// then currentStageID. Example: after SetUserInfo and UpdateStage this returns seven
        /// pairs, and PlayEnd adds two more for nine.
        /// </summary>
        private List<(string s, object o)> GetCommonParams()
        {
            var parameters = new List<(string s, object o)>();
            // Before SetUserInfo the field still holds the empty dictionary from its initializer,
            // so only the two stage pairs are added.
            if (userInfos != null)
            {
                foreach (var userInfo in userInfos)
                {
                    parameters.Add((userInfo.Key, userInfo.Value));
                }
            }

            parameters.Add(("currentStageCount", currentStageCount));
            parameters.Add(("currentStageID", currentStageID));

            return parameters;
        }

        #endregion

        #region STAGE

        public void PlayStart(string key)
        {
            Dradaria.D.Warn($"event:{key},{currentStageCount},{currentStageID}");

            var parameters = GetCommonParams();

            SendCustomEvent(key, parameters);
        }

        public void PlayEnd(string key, float duration, string result)
        {
            Dradaria.D.Warn($"event:{key},{currentStageCount},{currentStageID},{duration},{result}");

            var parameters = GetCommonParams();
            // Duration and result go in exactly as passed, after the common fields.
            parameters.Add(("duration", duration));
            parameters.Add(("result", result));

            SendCustomEvent(key, parameters);
        }

        #endregion

        #region AD

        public void InApp(string key, string usdPrice, string transactionId, string productId)
        {
            Dradaria.D.Warn($"event:{key},{currentStageCount},{currentStageID},{productId},{usdPrice},{transactionId}");

            var parameters = GetCommonParams();
            // Price is kept as the string it arrives as; nothing here parses or checks it.
            parameters.Add(("productId", productId));
            parameters.Add(("usdPrice", usdPrice));
            parameters.Add(("transactionId", transactionId));

            SendCustomEvent(key, parameters);
        }

        public void RewardAds(string key, string placementname)
        {
            Dradaria.D.Warn($"event:{key},{placementname}");

            var parameters = GetCommonParams();
            parameters.Add(("placementname", placementname));

            SendCustomEvent(key, parameters);
        }

        #endregion

        #region CUSTOM EVENT

        public void CustomEvent1(string key, string skillID, int skillLevel)
        {
            Dradaria.D.Warn($"event:{key},{currentStageCount},{currentStageID},{skillID},{skillLevel}");

            var parameters = GetCommonParams();
            parameters.Add(("skillID", skillID));
            parameters.Add(("skillLevel", skillLevel));

            SendCustomEvent(key, parameters);
        }

        public void CustomEvent2(string key, string buildID)
        {
            Dradaria.D.Warn($"event:{key},{currentStageCount},{currentStageID},{buildID}");

            var parameters = GetCommonParams();
            parameters.Add(("buildID", buildID));

            SendCustomEvent(key, parameters);
        }

        public void ChestOpen(string key, int count, bool equip)
        {
            var parameters = GetCommonParams();
            // The count is recorded under equip for equipment chests and under artifact otherwise,
            // so one event never carries both keys.
            if (equip)
            {
                parameters.Add(("equip", count));
            }
            else
            {
                parameters.Add(("artifact", count));
            }

            SendCustomEvent(key, parameters);
        }

        #endregion

        #region HEALTH

        private void SendCustomEvent(string key, List<(string, object)> parameters)
        {
        }

        #endregion
    }
}
