using System.Collections.Generic;

/// <summary>
/// One static queue plays the commands one at a time, in the order they were added. A command added
/// while none plays starts at once; each completion starts the next one.
/// </summary>
public class Command
{
    private static Queue<Command> _commandQueue = new Queue<Command>();
    private static bool _playingQueue = false;

    public void AddToQueue()
    {
        _commandQueue.Enqueue(this);
        if (!_playingQueue)
        {
            PlayFirstCommandFromQueue();
        }
    }

    /// <summary>
    /// A command with nothing to play completes at once, so it never holds up the queue.
    /// </summary>
    public virtual void StartCommandExecution()
    {
        CommandExecutionComplete();
    }

    public static void CommandExecutionComplete()
    {
        if (_commandQueue.Count > 0)
        {
            PlayFirstCommandFromQueue();
        }
        else
        {
            _playingQueue = false;
        }
    }

    private static void PlayFirstCommandFromQueue()
    {
        _playingQueue = true;
        _commandQueue.Dequeue().StartCommandExecution();
    }
}
