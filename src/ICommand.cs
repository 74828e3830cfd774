/// <summary>
/// Command over T whose Do and Undo each take a T and return a T.
/// </summary>
public interface ICommand<T> {
    T Do(T input);
    T Undo(T input);
}
