namespace Commands
{
	// Plays a tween and ends when it does; skipped, the tween jumps to its end.
	public class UITweenCommand : Command
	{
		readonly UITweenController tween;

		public UITweenCommand(UITweenController tween)
		{
			this.tween = tween;
		}

		protected override void OnStart()
		{
			tween.PlayWithCallback(Complete);
		}

		protected override void OnSkipToEnd()
		{
			if (!inProgress)
			{
				tween.Play();
			}
			tween.ForceEnd();
		}
	}
}
