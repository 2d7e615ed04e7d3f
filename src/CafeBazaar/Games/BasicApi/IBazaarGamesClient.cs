/*
 * A games client signs the user in, silently or not, and reports the outcome to a callback as a
 * sign-in status. It also exposes the user's display name and id and a saved-game client. Sign-in
 * statuses and interactivity modes carry explicit numeric values.
 */
using System;
using CafeBazaar.Games.BasicApi.SavedGame;

namespace CafeBazaar.Games.BasicApi {
    public interface IBazaarGamesClient {
        void Authenticate(bool silent, Action<SignInStatus> callback);

        bool IsAuthenticated();

        string GetUserDisplayName();

        string GetUserId();

        ISavedGameClient GetSavedGameClient();
    }

    public enum SignInInteractivity {
        NoPrompt = 0,

        CanPromptAlways = 1,

        CanPromptOnce = 2
    }

    public enum SignInStatus {
        Success = 0,

        UiSignInRequired = 1,

        DeveloperError = 2,

        NetworkError = 3,

        InternalError = 4,

        Canceled = 5,

        AlreadyInProgress = 6,

        Failed = 7,

        NotAuthenticated = 8
    }
}
