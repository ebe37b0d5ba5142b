/*
 * Serial command that stores a skip flag for each added step, so a skip can end steps up to the
 * next flagged one.
 */
using Commands;
using System.Collections.Generic;

// reveals are based on serial commands, but the post match flow can 'skip' to certain wait points
public class PostMatchRevealCommand : SerialCommand
{
    /// <summary>
    /// Add keeps this list in step with the commands; entry i says whether a skip stops after
    /// command i.
    /// </summary>
    List<bool> skipPoints = new List<bool>();

    public PostMatchRevealCommand() : base() { }

    public virtual void SkipToNext()
    {
        if (!inProgress)
        {
            return;
        }

        // Detaches the running step from the serial advance so ending it by force doesn't also
        // advance. Steps are then ended until a flagged one; e.g. flags F, T, F with step 0
        // running end steps 0 and 1, then step 1 is passed to OnSubcommandComplete as if it had
        // finished.
        commands[completeCount].onComplete -= this.OnSubcommandComplete;

        while (completeCount < commands.Count)
        {
            commands[completeCount].SkipToEnd();

            if (skipPoints[completeCount])
            {
                break;
            }

            completeCount++;
        }

        // If no flag was met, every step has been ended and the whole reveal completes.
        if (completeCount < commands.Count)
        {
            OnSubcommandComplete(commands[completeCount]);
        }
        else
        {
            Complete();
        }
    }

    public virtual bool Add(Command command, bool isNextSkipPoint = false)
    { 
        // The flag is recorded only when the base accepts the command, so both lists stay the same
        // length.
        if (base.Add(command))
        {
            skipPoints.Add(isNextSkipPoint);
            return true;
        }

        return false;
    }
}
