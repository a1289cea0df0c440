using System;
using System.Globalization;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// The server's clock, taken from the ServerTime of every reply and run forward on
    /// Time.realtimeSinceStartup between replies. Server times are UTC text in the form
    /// "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public static class ServerTimeSystem
    {
        private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        private static DateTime m_SyncedServerTime;

        private static float m_SyncedRealtime;

        private static DateTime m_ReloginTime;

        private static bool m_HasReloginTime;

        /// <summary>
        /// True once a reply has given the server time.
        /// </summary>
        public static bool HasSynced { get; private set; }

        /// <summary>
        /// The server time now; the device's UTC clock until the first reply.
        /// </summary>
        public static DateTime CurrentServerTime
        {
            get
            {
                if (!HasSynced)
                {
                    return DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Unspecified);
                }
                return m_SyncedServerTime.AddSeconds(Time.realtimeSinceStartup - m_SyncedRealtime);
            }
        }

        /// <summary>
        /// True when the server's date has changed since the last login or relogin.
        /// </summary>
        public static bool IsDayPassed
        {
            get
            {
                return HasSynced && m_HasReloginTime && CurrentServerTime.Date > m_ReloginTime.Date;
            }
        }

        /// <summary>
        /// Starts a new day count: the next synced time becomes the relogin time. The clock itself
        /// is kept.
        /// </summary>
        public static void Initialize()
        {
            m_HasReloginTime = false;
            if (HasSynced)
            {
                UpdateReloginTime();
            }
        }

        /// <summary>
        /// Called for every reply. An empty or unreadable time leaves the clock as it was.
        /// </summary>
        public static void Sync(string serverTime)
        {
            DateTime time;
            if (TryParse(serverTime, out time))
            {
                m_SyncedServerTime = time;
                m_SyncedRealtime = Time.realtimeSinceStartup;
                HasSynced = true;
                if (!m_HasReloginTime)
                {
                    UpdateReloginTime();
                }
            }
        }

        public static void UpdateReloginTime()
        {
            m_ReloginTime = CurrentServerTime;
            m_HasReloginTime = true;
        }

        /// <summary>
        /// Seconds from the given server time to now; negative when it lies ahead. A time that
        /// cannot be read counts as now.
        /// </summary>
        public static float GetElapsedTime(string serverTime)
        {
            DateTime time;
            if (TryParse(serverTime, out time))
            {
                return (float)(CurrentServerTime - time).TotalSeconds;
            }
            return 0.0f;
        }

        private static bool TryParse(string serverTime, out DateTime time)
        {
            if (!string.IsNullOrEmpty(serverTime))
            {
                if (DateTime.TryParseExact(serverTime, TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                    || DateTime.TryParse(serverTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out time))
                {
                    time = DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
                    return true;
                }
            }
            time = default(DateTime);
            return false;
        }
    }
}
