/*
 * Text for the rating window: a title, a message and three button labels.
 */
namespace QuaneLio.Common.Rating.API.UI {

    public interface IRatingWindowStringProvider {
        string Title { get; }
        string Message { get; }
        string AcceptButton { get; }
        string RemindButton { get; }
        string DeclineButton { get; }
    }
}
