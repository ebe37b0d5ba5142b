/*
 * Runs reveal commands in series and watches each one's completion to raise two UI events:
 * skip-all when the first reveal ends, and summary buttons when the second-to-last ends.
 * completeCount indexes the running reveal, and InsertCommand shifts it so it keeps pointing at
 * the same reveal. The skip methods act on that reveal: one forwards a skip into it, the other
 * ends it and every later reveal but the last, then starts the last.
 */
using UnityEngine;
using Commands;

public class PostMatchFlowCommand : GenericSerialCommand<PostMatchRevealCommand>
{
    public event System.Action showSkipAllButton;

    public event System.Action showSummaryButtons;

    public PostMatchFlowCommand(params PostMatchRevealCommand[] commands) : base(commands: commands)
    {
        foreach (var c in commands) { c.onComplete += this.onCommandComplete; }
    }

    public int GetCompleteCount()
    {
        return completeCount;
    }

    public void InsertCommand(int index, PostMatchRevealCommand command)
    {
        commands.Insert(index, command);
        command.onComplete += this.onCommandComplete;

        // Inserting at or before the running reveal pushes that reveal up one slot; e.g.
        // completeCount 2 and an insert at 1 give completeCount 3.
        if (completeCount >= index)
        {
            completeCount++;
        }
    }

    void onCommandComplete(Command command)
    {
        // Unsubscribing makes each command raise an event at most once.
        command.onComplete -= this.onCommandComplete;

        // With only two commands the first one is also the second-to-last; the summary buttons
        // win there, as the summary comes next.
        if (command == commands[commands.Count - 2] && showSummaryButtons != null)
        {
            showSummaryButtons();
        }
        else if (command == commands[0] && showSkipAllButton != null)
        {
            showSkipAllButton();
        }
    }

    public void SkipToNextInCurrentReveal()
    {
        // Skipping is ignored while the first reveal runs and once every reveal has completed.
        if (completeCount <= 0 || commands.Count <= completeCount)
        {
            return;
        }

        commands[completeCount].SkipToNext();
    }

    public void SkipToSummary()
    {
        if (completeCount <= 0 || (commands.Count - 1) <= completeCount)
        {
            return;
        }

        // Detaches the running reveal from the serial advance before ending it by force; e.g. with
        // 5 reveals and completeCount 2, reveals 2 and 3 are ended and completeCount becomes 4.
        commands[completeCount].onComplete -= OnSubcommandComplete;

        while (completeCount < (commands.Count - 1))
        {
            commands[completeCount].SkipToEnd();
            completeCount++;
        }

        commands[completeCount].onComplete += OnSubcommandComplete;
        commands[completeCount].Start();

        if (showSummaryButtons != null)
        {
            showSummaryButtons();
        }
    }
}
