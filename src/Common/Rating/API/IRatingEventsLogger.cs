/*
 * Logs a single rating event identified by a string ID.
 */
namespace QuaneLio.Common.Rating.API {

    public interface IRatingEventsLogger {
        void LogRatingEvent(string eventID);
    }

}
