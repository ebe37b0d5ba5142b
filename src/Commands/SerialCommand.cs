namespace Commands
{
	/// <summary>
	/// A serial sequence that accepts any kind of command.
	/// </summary>
	public class SerialCommand : GenericSerialCommand<Command>
	{
		public SerialCommand(params Command[] commands) : base(commands)
		{
		}
	}
}
