using System.Collections.Generic;

/// <summary>
/// Undo history of ICommand<T>: Do runs a command and pushes it, Undo pops the latest command and
/// reverses it. Nothing in the game redoes, so no redo history is kept.
/// </summary>
public class UndoRedoStack<T>
{
    private readonly Stack<ICommand<T>> undoStack = new Stack<ICommand<T>>();

    public int UndoCount
    {
        get { return undoStack.Count; }
    }

    /// <summary>
    /// The latest command done and not undone, or null when there is none.
    /// </summary>
    public ICommand<T> UndoPeek
    {
        get { return undoStack.Count > 0 ? undoStack.Peek() : null; }
    }

    public T Do(ICommand<T> command, T input)
    {
        T output = command.Do(input);
        undoStack.Push(command);
        return output;
    }

    /// <summary>
    /// With nothing to undo, the input is returned unchanged.
    /// </summary>
    public T Undo(T input)
    {
        if (undoStack.Count == 0)
        {
            return input;
        }
        return undoStack.Pop().Undo(input);
    }
}
