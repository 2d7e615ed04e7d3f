/*
 * Callbacks an implementer receives for each ATT status named in the methods: not determined,
 * restricted, denied or authorized. Each takes no arguments and returns nothing.
 */
using UnityEngine;

namespace GameAnalyticsSDK {
    public interface IGameAnalyticsATTListener {

        void GameAnalyticsATTListenerNotDetermined();

        /**
            * <summary>GameAnalyticsATTListenerRestricted.</summary>
            */
        void GameAnalyticsATTListenerRestricted();

        /**
            * <summary>GameAnalyticsATTListenerDenied.</summary>
            */
        void GameAnalyticsATTListenerDenied();

        /**
            * <summary>GameAnalyticsATTListenerAuthorized.</summary>
            */
        void GameAnalyticsATTListenerAuthorized();
    }
}
