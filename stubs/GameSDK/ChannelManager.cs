// Stand-in for the maker's analytics and account SDK wrapper (GameSDK.ChannelManager): tracking is logged and dropped, account calls do nothing.
using UnityEngine;

namespace GameSDK
{
    /// <summary>
    /// A lazily created singleton whose InitStatSDK only raises the static isStatSDKStarted flag,
    /// which nothing here resets; each Tracking call passes a fixed event name and its arguments to
    /// Track, which joins them with commas into one log line.
    /// </summary>
    public class ChannelManager
    {
        private static ChannelManager _instance;

        public static ChannelManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ChannelManager();
                return _instance;
            }
        }

        // The loading sequence waits for this before it reads the configs.
        public static bool isStatSDKStarted { get; private set; }

        public void InitStatSDK()
        {
            isStatSDKStarted = true;
            Debug.Log("ChannelManager: stat SDK started (nothing is sent)");
        }

        public void InitAppsflyer()
        {
        }

        public void InitOrActiviteAccountSDK()
        {
        }

        public void TrackingScene(string userId, string scene)
        {
            Track("scene", userId, scene);
        }

        public void TrackingClickButton(string userId, string button, int eventId)
        {
            Track("click", userId, button, eventId);
        }

        public void TrackingPopupWindow(string userId, string window)
        {
            Track("popup", userId, window);
        }

        public void TrackingAdView(string userId, string adType, string currency, int eventId, string scene)
        {
            Track("ad_view", userId, adType, currency, eventId, scene);
        }

        public void TrackingAliveTime(string userId, float seconds)
        {
            Track("alive_time", userId, seconds);
        }

        public void TrackingEventLevelAchievedEvent(string userId, int level, int eventId)
        {
            Track("level_achieved", userId, level, eventId);
        }

        public void TrackingSpeedUpUpgradeEvent(string userId, int level, int eventId)
        {
            Track("speed_upgrade", userId, level, eventId);
        }

        public void TrackingOutputUpgradeEvent(string userId, int level, int eventId)
        {
            Track("output_upgrade", userId, level, eventId);
        }

        public void TrackingExtraCountUpgradeEvent(string userId, int level, int eventId)
        {
            Track("extra_count_upgrade", userId, level, eventId);
        }

        public void TrackingDisasterCountUpgradeEvent(string userId, int level, int eventId, int disasterId)
        {
            Track("disaster_count_upgrade", userId, level, eventId, disasterId);
        }

        public void TrackingDisasterOutputUpgradeEvent(string userId, int level, int eventId, int disasterId)
        {
            Track("disaster_output_upgrade", userId, level, eventId, disasterId);
        }

        public void TrackingDisasterSpeedUpUpgradeEvent(string userId, int level, int eventId, int disasterId)
        {
            Track("disaster_speed_upgrade", userId, level, eventId, disasterId);
        }

        public void TrackingDisasterSkillUpgradeEvent(string userId, int level, int eventId, int disasterId)
        {
            Track("disaster_skill_upgrade", userId, level, eventId, disasterId);
        }

        private static void Track(string name, params object[] values)
        {
            Debug.Log("Tracking " + name + ": " + string.Join(", ", values));
        }
    }
}
