// A logged-in session.
public class Session
{
	public Player ThePlayer = new Player();
}
